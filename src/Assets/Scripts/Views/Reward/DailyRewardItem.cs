/*
 * A single daily reward card: Claim is a coroutine that plays a flip sound, animates the card out,
 * shows its Claimed marker, and animates it back in. The marker starts hidden.
 */
using System.Collections;
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Services;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views.Reward
{
    public class DailyRewardItem : IoView
    {
        public GameObject Claimed;
        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();
            Claimed.SetActive(false);
            _audio = GetService<IAudioService>();
        }

        public IEnumerator Claim()
        {
            _audio.PlaySfx(Sfx.CardFlip);
            // Waiting on each tween keeps the marker change hidden between the two animations.
            yield return gameObject.AnimateOut(0.2f).WaitForCompletion();
            Claimed.SetActive(true);
            yield return gameObject.AnimateIn(0.2f).WaitForCompletion();
        }
    }
}
