/*
 * Shows and hides a full-screen loading panel with a rotation animation, and displays a random
 * game tip each time the panel appears. IsLoading makes repeated show or hide calls return at once
 * instead of animating again. The Start variants wrap the animations in a coroutine for callers
 * that cannot yield themselves.
 */
using System.Collections;
using System.Linq;
using Assets.IOToolkit.Ioc;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class LoadingService : IoView, ILoadingService
    {
        public bool Snap;
        public float Duration;
        public float HideY;

        public TextMeshProUGUI TipText;
        public bool IsLoading;
        private Tween _loadingTween;
        private string[] _tipKeys;

        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
            // Collects every string-resource key that starts with "GameTip"; at least one must
            // exist, or SetupTip indexes an empty array.
            _tipKeys = ResourceManager.Instance.StringResources.GetAllValues().Where(v => v.Key.StartsWith("GameTip")).Select(k => k.Key).ToArray();
        }

        public YieldInstruction ShowLoading()
        {
                // If the panel is already showing, this returns a fresh instruction and does not
                // animate again.
                if (IsLoading) return new YieldInstruction();
            gameObject.SetActive(true);
            IsLoading = true;
            SetupTip();
            _loadingTween = YRotationAnimationBehaviour.AnimateIn(gameObject, .2f);
            return _loadingTween.WaitForCompletion();
        }

        private void SetupTip()
        {
            // The integer Random.Range excludes its upper bound, so the index always falls within
            // the array.
            TipText.text = ResourceManager.GetString(_tipKeys[Random.Range(0, _tipKeys.Length)]);
        }

        public YieldInstruction HideLoading()
        {
                if (!IsLoading) return new YieldInstruction();
            // Pauses the animate-in tween so that it does not keep running while the panel
            // animates out.
            _loadingTween.Pause();
            IsLoading = false;
            return YRotationAnimationBehaviour.AnimateOut(gameObject, .2f).WaitForCompletion();
        }

        public void StartHideLoading()
        {
            // HideLoading runs immediately, and its animation starts right away; the coroutine
            // only waits for the animation to finish.
            StartCoroutine(WaitFor(HideLoading()));
        }

        public void StartShowLoading()
        {
            StartCoroutine(WaitFor(ShowLoading()));
        }

        private IEnumerator WaitFor(YieldInstruction ins)
        {
            yield return ins;
        }
    }
}
