/*
 * Base popup that fades its background in from transparent while the panel animates in. On Close
 * it fades the background out and, once the out animation finishes, asks the navigation service to
 * close the popup by PopupName. AnimateIn and Close are virtual so that subclasses can extend
 * them; Share and Rate are button actions.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Services;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class PopupView : IoView
    {
        public YRotationAnimationBehaviour Animation;
        public string PopupName;

        public Image Background;

        protected override void Start()
        {
            base.Start();

            // The colour set in the inspector is the fade target, so it is read before the alpha
            // is zeroed.
            var originalColor = Background.color;
            Background.color = Background.color.WithAlphaPercentage(0);
            Background.DOColor(originalColor, Animation.Time);

            AnimateIn();
        }

        protected virtual void AnimateIn()
        {
            Animation.AnimateIn();
        }

        public void Share()
        {
            GetService<IShareService>().ShareGame("Checkout Super Bunny Laser Spikes, collect carrots, catch power-ups and get to the moon!");
        }

        public void Rate()
        {
            RateService.LaunchRate();
        }

        public virtual void Close()
        {
            Background.DOColor(Background.color.WithAlphaPercentage(0), Animation.Time);
            // The popup is closed only when the out animation completes, not when the fade starts.
            Animation.AnimateOut().OnComplete(() => GetService<GameNavigationService>().ClosePopup(PopupName));
        }

    }
}
