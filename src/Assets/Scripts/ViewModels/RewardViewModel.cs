using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.ViewModels
{
    /// <summary>
    /// Drives the rewards screen by pulling one batch of pending rewards at a time from
    /// RewardController. RewardFulfilled is raised when none remain.
    /// </summary>
    public class RewardViewModel : GameViewModelBase
    {
        private readonly GameNavigationService _navigationService;
        public RewardController RewardController { get; private set; }
        public RewardViewModel(RewardController rewardController, GameNavigationService navigationService)
        {
            _navigationService = navigationService;
            RewardController = rewardController;
        }
        /// <summary>
        /// Raised only from UpdateRewards, after the rewards screen has been unloaded and Rewards
        /// set to null.
        /// </summary>
        public event EventHandler RewardFulfilled;
        #region BoxOpen
        /// <summary>
        /// The <see cref="BoxOpen" /> property's name.
        /// </summary>
        public const string BoxOpenPropertyName = "BoxOpen";
        
        private bool _open = false;
        
        /// <summary>
        /// Sets and gets the BoxOpen property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool BoxOpen
        {
            get
            {
                return _open;
            }
        
            set
            {
                Set(ref _open, value, BoxOpenPropertyName);
            }
        }
        #endregion


        #region RewardsRevealed
        /// <summary>
        /// The <see cref="RewardsRevealed" /> property's name.
        /// </summary>
        public const string RewardsRevealedPropertyName = "RewardsRevealed";
        
        /// <summary>
        /// Number of rewards unlocked in the current batch. UpdateRewards resets it to 0 and
        /// UnlockReward increments it.
        /// </summary>
        private int _revealed = 0;
        
        /// <summary>
        /// Sets and gets the RewardsRevealed property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int RewardsRevealed
        {
            get
            {
                return _revealed;
            }
        
            set
            {
                Set(ref _revealed, value, RewardsRevealedPropertyName);
            }
        }
        #endregion
        #region Rewards

        /// <summary>
        /// The <see cref="Rewards" /> property's name.
        /// </summary>
        public const string RewardsPropertyName = "Rewards";

        private List<Reward> _rewards;

        /// <summary>
        /// Sets and gets the Rewards property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public List<Reward> Rewards
        {
            get
            {
                return _rewards;
            }

            set
            {
                Set(ref _rewards, value, RewardsPropertyName);
            }
        }

        #endregion
        #region RewardSource

        /// <summary>
        /// The <see cref="RewardSource" /> property's name.
        /// </summary>
        public const string RewardSourcePropertyName = "RewardSource";

        private RewardSource _source;

        /// <summary>
        /// Sets and gets the RewardSource property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public RewardSource RewardSource
        {
            get
            {
                return _source;
            }

            set
            {
                Set(ref _source, value, RewardSourcePropertyName);
            }
        }

        #endregion
        /// <summary>
        /// With nothing pending, the screen is unloaded and Rewards cleared before the event fires,
        /// so handlers see the empty state.
        /// </summary>
        public void UpdateRewards()
        {
            if (!RewardController.HasPendingRewards)
            {
                _navigationService.UnloadRewards();
                Rewards = null;
                OnRewardFulfilled();
                return;
            }
            RewardDetails rew = RewardController.GenerateNextRewards();
            // The counter is reset before the new list is assigned, so bindings never pair the old
            // count with the new batch.
            RewardsRevealed = 0;
            Rewards = rew.Rewards;
            RewardSource = rew.Source;
            // The box is shown open for any source other than None.
            BoxOpen = rew.Source != RewardSource.None;
        }
        public void UnlockReward(Reward reward)
        {
            RewardsRevealed++;
            RewardController.UnlockReward(reward);
        }
        protected virtual void OnRewardFulfilled()
        {
            RewardFulfilled?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Queues count random rewards, then opens the screen once. A count of zero or less still
        /// opens the screen with nothing new queued.
        /// </summary>
        public void OpenRandomReward(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RewardController.ReportReward(RewardValue.Random);
            }
            OpenReward();
        }
        public void OpenReward()
        {
            _navigationService.OpenRewards();
        }
    }
}
