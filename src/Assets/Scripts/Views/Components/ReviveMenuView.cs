/*
 * Revive offer shown when a run ends. Each time it is enabled it resets, rotates in and starts a
 * countdown clock; when the clock runs out it rotates out and Skip ends the game. The player can
 * watch an ad, use or buy a Revive consumable, restart, or tap to step the clock. Init runs once,
 * from Start or the first OnEnable. It registers the menu, hides it, and caches the revive product
 * and its price.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class ReviveMenuView : IoView<GameViewModel>
    {
        public GameObject ConsumableObj;
        public GameObject AdObj;
        public GameObject ContinueButton;
        public GameObject Panel;
        public TextMeshProUGUI ConsumablePrice;
        public GameObject ConsumablePriceObj;
        public GameController GameController;
        public YRotationAnimationBehaviour Animator;

        public ClockView Clock;
        public float TapClockStep = .01f;
        public float ClockTime = 5f;

        private ConsumableViewModel _consumableViewModel;
        private StoreController _storeController;
        private GameUnlockableItem _reviveProd;

        protected override void Start()
        {
            base.Start();
            Init();
        }

        private bool _initialized;

        /// <summary>
        /// Guarded so both Start and OnEnable can call it. Unity runs OnEnable before Start on
        /// first activation.
        /// </summary>
        private void Init()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            GetService<GameNavigationService>().RegisterMenuView(gameObject);
            gameObject.SetActive(false);
            _consumableViewModel = GetService<ConsumableViewModel>();
            _storeController = GetService<StoreController>();
            // The revive product is looked up in the store by the enum value's name.
            _reviveProd = _storeController.Products[PlayerConsumableType.Revive.ToString()];
            ConsumablePrice.text = _reviveProd.PriceWithSale.ToString();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Init();
            // Each opening hides Continue, shows the panel, and shows the price only when no
            // Revive is already active.
            ContinueButton.SetActive(false);
            Panel.SetActive(true);
            CheckForConsumable();

            Clock.RestartClock();
            // The clock starts only after the rotate-in finishes. On timeout the menu rotates out
            // and then calls Skip.
            Animator.AnimateIn().OnComplete(() =>
            {
                Clock.StartClock(ClockTime, () =>
                {
                    Animator.AnimateOut().OnComplete(Skip);
                });
            });
        }

        private void CheckForConsumable()
        {
            var consumableIsActive = _consumableViewModel.IsActive(PlayerConsumableType.Revive);
            ConsumablePriceObj.SetActive(!consumableIsActive);
        }

        public void Skip()
        {
            DataContext.GameEnded(true);
            gameObject.SetActive(false);
        }

        public void SeeAd()
        {
            // The clock is paused so the timeout can't fire during the ad. The ad callback reveals
            // Continue, and the analytics report passes false for this path.
            Clock.Pause();
            GetService<IAdService>().ShowAd(() => ContinueButton.SetActive(true));
            AdObj.SetActive(false);
            Panel.SetActive(false);
            GetService<AnalyticsService>().ReportRevive(false);
        }

        public void UseConsumable()
        {
            // An active Revive is used directly. Otherwise a purchase is tried; if it fails, the
            // clock pauses and the store opens. When the store closes, the method retries if a
            // Revive is now active or purchasable, and otherwise resumes the clock.
            if (!_consumableViewModel.IsActive(PlayerConsumableType.Revive))
            {
                var successful = _storeController.Purchase(_reviveProd);
                if (!successful)
                {
                    Clock.Pause();
                    GetService<IapViewModel>().ShowIapStore(() =>
                    {
                        Debug.Log("callback");
                        if (_consumableViewModel.IsActive(PlayerConsumableType.Revive) ||
                            _storeController.CanPurchase(_reviveProd))
                        {
                            UseConsumable();
                        }
                        else
                        {
                            Clock.Resume();
                        }
                    });
                    return;
                }
                GetService<IAudioService>().PlaySfx(Sfx.ShopPurchase);
            }

            // Reached after an active Revive or a successful purchase. It swaps the offer for
            // Continue, activates the consumable and reports the revive.
            ConsumableObj.SetActive(false);
            ContinueButton.SetActive(true);
            Panel.SetActive(false);
            _consumableViewModel.ConsumableActivated(PlayerConsumableType.Revive);
            GetService<AnalyticsService>().ReportRevive(true);
        }

        public void RestartGame()
        {
            Clock.Pause();
            GameController.RestartGame();
            gameObject.SetActive(false);
        }

        public void UserTapped()
        {
            GetService<IAudioService>().PlaySfx(Sfx.Jump);
            // Each tap plays the jump sound and steps the clock by TapClockStep.
            Clock.Step(TapClockStep);
        }
    }
}
