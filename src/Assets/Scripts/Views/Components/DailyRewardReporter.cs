/*
 * Slides the daily letters onto the screen. With ShowAtStart it reveals the first four letters one
 * after another after a short delay. Otherwise it starts hidden, turns itself off if the daily
 * mission is finished, shows the letters already earned, and waits for CurrDailyLetter to change.
 * On that change it slides in, reveals the new letter, stays OnScreenTime seconds and slides out.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{

    public class DailyRewardReporter : IoView<PlayerController>
    {
        public DailyLetterDisplay[] Letters;
        //Translate The letters, then wait, then stop
        private float _originalY;
        public bool ShowAtStart;
        public float AnimationTime = 1f;
        public float OnScreenTime = 5f;
        protected override void Start()
        {
            base.Start();

            // The starting Y is the shown position; the hidden position is twice this value.
            _originalY = GetComponent<RectTransform>().position.y;
            if (ShowAtStart)
            {//when report is done at the start of the Level
                StartCoroutine(AnimateLetters());
                return;
            }
            // Zero duration moves the panel off screen at once.
            Hide(0);
            if (DataContext.Player.FinishedDailyMission())
            {
                gameObject.SetActive(false);//no need for the letters
                return;
            }
            // A change of CurrDailyLetter calls StartShowing, which disposes the binder after its
            // first run.
            Binder.Bind<PlayerInformation>(DataContext.Player, nameof(PlayerInformation.CurrDailyLetter), _ =>  StartShowing() , false);
            for (int i = 0; i < DataContext.Player.CurrDailyLetter; i++)
            {
                Letters[i].Show();
            }
        }

        private IEnumerator AnimateLetters()
        {
            yield return new WaitForSeconds(0.2f);
            // Letters needs at least four entries here.
            for (int i = 0; i < 4; i++)
            {
                yield return Letters[i].Show().WaitForCompletion();
            }
        }
        private void StartShowing()
        {
            Sequence seq = DOTween.Sequence();
            // CurrDailyLetter is a count, so the newest letter is at index count minus one; for
            // example, 3 shows Letters[2].
            seq.Append(Show(AnimationTime).OnComplete(() => Letters[DataContext.Player.CurrDailyLetter - 1].Show()));
            seq.AppendInterval(OnScreenTime);
            seq.Append(Hide(AnimationTime));
            //only bind a single time
            Binder.Dispose();
        }
        private Tweener Hide(float time)
        {
            // Example: an original Y of 100 moves to 200.
            return gameObject.transform.DOMoveY(_originalY * 2, time);
        }
        private Tweener Show(float time)
        {
            return gameObject.transform.DOMoveY(_originalY, time);
        }
    }
}
