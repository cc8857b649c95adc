/*
 * Implements the game-services contract as a no-op: login always reports failure, achievement and
 * score reports are discarded, and the achievements screen reports that it could not be shown.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Slam;

namespace Assets.Scripts.Services.GameServices
{
    public class UwpGameServices : IGameServices
    {
        public event Action<string> AchievementCompleted;

        /// <summary>
        /// This property and IsAvailable have private setters that this class never assigns, so
        /// both stay false.
        /// </summary>
        public bool IsServiceInstalled { get; private set; }

        public bool IsAvailable
        {
            get; private set;
        }

        public List<IGameMilestone> AchievementList { get; set; }

        /// <summary>
        /// The callback runs synchronously with false, so it must not be null.
        /// </summary>
        public void Login(Action<bool> onComplete)
        {
            onComplete(false);
        }

        public void ReportAchievement(IGameMilestone achievement)
        {
        }

        public bool ShowAchievementsUi()
        {
            return false;
        }

        public void ReportCompletedAchievements(ICollection<string> completedAchs)
        {
        }

        public void ShowLeaderboardUi(string leaderboard)
        {
        }

        public void ReportRuns(int runs)
        {
        }

        public void ReportTotalCarrots(long totalCarrots)
        {
        }

        public void ReportRecord(double record)
        {
        }

        public void ReportTotalDistance(double distance)
        {
        }
    }
}
