/*
 * Backs the missions screen. It reports whether any current mission is finished or the daily
 * reward can be claimed, and routes mission, daily and skip actions to the controllers. OpenReward
 * and OpenDailyMissionReward report a reward to the RewardController before opening the rewards
 * screen. Skip buys a mission skip through the StoreController, at the cost the MissionController
 * gives. MissionRewardsFullfilled is a bindable flag that Initialize clears.
 */
using Assets.IOToolkit.ComponentModel;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using System.Collections.Generic;

namespace Assets.Scripts.ViewModels
{
    public class MissionsViewModel :ObservableObject
    {
        private readonly GameNavigationService _navService;
        private readonly RewardController _rewardController;
        private readonly StoreController _storeController;
        private readonly PlayerController _playerController;
        /// <summary>
        /// Public so views can read the missions directly.
        /// </summary>
        public MissionController MissionController { get; private set; }
        public MissionsViewModel(MissionController missionController, 
                                 GameNavigationService navService, 
                                 RewardController rewardController, 
                                 StoreController storeController, 
                                 PlayerController playerController)
        {
            _navService = navService;
            _rewardController = rewardController;
            _storeController = storeController;
            _playerController = playerController;
            MissionController = missionController;
        }

        bool _missionsRewardsGiven = false;
        /// <summary>
        /// The <see cref="MissionRewardsFullfilled" /> property's name.
        /// </summary>
        public const string MissionRewardsFullfilledPropertyName = "MissionRewardsFullfilled";
        
        /// <summary>
        /// Sets and gets the MissionRewardsFullfilled property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool MissionRewardsFullfilled
        {
            get
            {
                return _missionsRewardsGiven;
            }

            set
            {
                Set(ref _missionsRewardsGiven, value, MissionRewardsFullfilledPropertyName);
            }
        }
        #region DailyMissionCompleted

        /// <summary>
        /// Gets the DailyMissionCompleted property.
        /// </summary>
        public bool DailyMissionCompleted
        {
            get
            {
                // True only while the daily mission is finished and its reward has not been taken;
                // OpenDailyMissionReward sets DailyRewardTaken, which turns this false.
                return _playerController.Player.FinishedDailyMission() && !_playerController.Player.DailyRewardTaken;
            }
        }

        #endregion
        public bool HasCompletedMissions()
        {
            // Each entry pairs a mission with a flag; returns true on the first true flag, and
            // false for an empty array.
            KeyValuePair<IGameMilestone, bool>[] lastMissions = MissionController.LastMissions;
            for (int i = 0; i < lastMissions.Length; i++)
            {
                if (lastMissions[i].Value)
                {
                    return true;
                }
            }
            return false;
        }
        public void Initialize()
        {
            MissionRewardsFullfilled = false;
        }
        public void OpenReward(IGameMilestone mission)
        {
            _rewardController.ReportReward(mission.RewardType, RewardSource.Mission);
            _navService.OpenRewards();
        }
        public bool Skip(IGameMilestone mission)
        {
            // Returns the store's purchase result, using the skip cost that the mission controller
            // computes for this mission.
            return _storeController.PurchaseSkip(mission, MissionController.GetMissionSkipCost(mission));
        }
        public void OpenDailyMissionReward()
        {
            // Marks the reward as taken before reporting a random reward value, so
            // DailyMissionCompleted turns false.
            _playerController.Player.DailyRewardTaken = true;
            _rewardController.ReportReward(Model.RewardValue.Random, RewardSource.DailyMission);
            _navService.OpenRewards();
        }
    }
}
