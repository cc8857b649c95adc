/*
 * Watches the in-app purchase controller while the store is open: after a purchase is fulfilled,
 * it opens the reward screen if rewards are pending. On destroy, it tells the IAP view model that
 * the store closed and drops its handler.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.ViewModels;

namespace Assets.Scripts.Views
{
    public class IapStoreView : IoView<IapController>
    {
        private int _currRewards = -1;
        private RewardViewModel _rewardViewModel;
        private RewardController _rewardController;

        protected override void Start()
        {
            base.Start();
            _rewardViewModel = GetService<RewardViewModel>();
            _rewardController = GetService<RewardController>();
            DataContext.PurchaseFulFilled += DataContext_PurchaseFulFilled;
        }

        private void DataContext_PurchaseFulFilled(GameProduct product)
        {
            if (_rewardController.HasPendingRewards)
            {
                _rewardViewModel.OpenReward();
            }
        }

        protected override void OnDestroy()
        {
            GetService<IapViewModel>().IapStoreClosed();
            // Unsubscribing keeps the controller from calling into this view after it is
            // destroyed.
            DataContext.PurchaseFulFilled -= DataContext_PurchaseFulFilled;
            base.OnDestroy();
        }
    }
}
