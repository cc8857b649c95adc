/*
 * Connects the game's achievements and leaderboards to the native plugin's game services. Login
 * authenticates the local user if needed and, once logged in, loads the server's achievement list.
 * Loading raises AchievementCompleted for every achievement the server already marks complete,
 * then reports any locally completed ids that the server lacks. Those ids can arrive through
 * ReportCompletedAchievements before or after the load finishes, because they are parked in a
 * pending field until the loaded list exists. Single achievements go to the server while the
 * service is available and to GameAchievementReporter otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Services.GameServices
{
    public class VoxelGameServices : IGameServices
    {
        /// <summary>
        /// Set only by Login and by the authentication callback; IsAvailable depends on it.
        /// </summary>
        private bool _loggedIn;
        /// <summary>
        /// Stays null until the first load callback, which always stores an array, possibly empty,
        /// so null means "not loaded yet".
        /// </summary>
        private Achievement[] _lodadedAchievements;
        /// <summary>
        /// Holds the latest set of completed ids waiting for the server list; each new call
        /// replaces the previous set.
        /// </summary>
        private ICollection<string> _toProcessAchievements;
        public event Action<string> AchievementCompleted;

        public bool IsServiceInstalled
        {
            // Requires both the plugin service and an installed Play Games app, which is checked
            // through Android Java calls on every read.
            get { return NPBinding.GameServices.IsAvailable() && IsPlayServicesInstalled(); }
        }

        public bool IsAvailable
        {
            get { return NPBinding.GameServices.IsAvailable() && _loggedIn; }
        }

        public List<IGameMilestone> AchievementList { get; set; }

        public void Login(Action<bool> onComplete)
        {
            // When the plugin service is unavailable, onComplete is never called.
            if (!NPBinding.GameServices.IsAvailable()) return;
            // The assignment caches the current authentication state, so an already signed-in user
            // skips the authentication prompt.
            if (!(_loggedIn = NPBinding.GameServices.LocalUser.IsAuthenticated))
            {
                NPBinding.GameServices.LocalUser.Authenticate((success, error) =>
                {
                    _loggedIn = success;
                    if (onComplete != null) onComplete(success);
                    // Loads achievements only if authentication succeeded, since
                    // DoLoadAchievements checks _loggedIn.
                    DoLoadAchievements();
                });
            }
            else
            {
                if (onComplete != null) onComplete(true);
                DoLoadAchievements();
            }
        }

        private void DoLoadAchievements()
        {
            if (_loggedIn) LoadAchievements();
        }

        public void ReportAchievement(IGameMilestone achievement)
        {
            if (!IsAvailable)
            {
                // When not logged in, the milestone goes to GameAchievementReporter instead of
                // being dropped.
                GameAchievementReporter.Instance.ReportAchievement(achievement);
            }
            else
            {
                ReportGSAchievement(MissionHelpers.GetUniqueId(achievement));
            }
        }

        private static void ReportGSAchievement(string achId)
        {
            // Reports 100 percent progress, which unlocks the achievement outright; the result is
            // ignored.
            NPBinding.GameServices
                .ReportProgressWithGlobalID(achId, 100, (success, error) => { });
        }

        public bool ShowAchievementsUi()
        {
            if (!IsAvailable) return false;

            NPBinding.GameServices.ShowAchievementsUI(error => { });
            return true;
        }

        public void ReportCompletedAchievements(ICollection<string> completedAchs)
        {
            // If the list is not loaded yet, these ids wait here until LoadAchievements finishes
            // and processes them.
            _toProcessAchievements = completedAchs;
            if (_lodadedAchievements != null) ProcessCompletedAchievements();
        }

        public void ShowLeaderboardUi(string leaderboard)
        {
            NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboard, eLeaderboardTimeScope.ALL_TIME, error => { });
        }

        public void ReportRuns(int runs)
        {
            // Like the other score reports, this sends to the leaderboard whose global id is the
            // matching constant below and ignores the result.
            NPBinding.GameServices.ReportScoreWithGlobalID(Runs, runs, (success, error) => { });
        }

        public void ReportTotalCarrots(long totalCarrots)
        {
            NPBinding.GameServices.ReportScoreWithGlobalID(TotalCarrots, totalCarrots, (success, error) => { });
        }

        public void ReportRecord(double record)
        {
            // The cast truncates toward zero, so a record of 1234.9 is submitted as 1234.
            NPBinding.GameServices.ReportScoreWithGlobalID(Distance, (long)record, (success, error) => { });
        }

        public void ReportTotalDistance(double distance)
        {
            NPBinding.GameServices.ReportScoreWithGlobalID(TotalDistance, (long)distance, (success, error) => { });
        }

        public const string Distance = "Distance";
        public const string Runs = "Runs";
        public const string TotalCarrots = "TotalCarrots";
        public const string TotalDistance = "TotalDistance";

        public void LoadAchievements()
        {
            // A null list counts as an empty one, so pending ids are still processed and each is
            // reported because no server entry matches it.
            NPBinding.GameServices.LoadAchievements((achievements, error) =>
            {
                if (achievements != null)
                {
                    foreach (var achievement in achievements.Where(a => a.Completed))
                    {
                        OnAchievementCompleted(achievement.GlobalIdentifier);
                    }
                }
                _lodadedAchievements = achievements ?? new Achievement[0];
                ProcessCompletedAchievements();
            });
        }

        private void ProcessCompletedAchievements()
        {
            // Takes the pending set and clears it before processing, so each set is reported at
            // most once.
            var completedAchs = _toProcessAchievements;
            _toProcessAchievements = null;
            if (completedAchs == null || _lodadedAchievements == null) return;
            foreach (var achievement in completedAchs)
            {
                // An id is reported if the server has no entry for it or its entry is not yet
                // completed; for example, pending {A, B} with server A completed reports only B.
                var achivCompleted = _lodadedAchievements.FirstOrDefault(a => a.GlobalIdentifier == achievement);
                if (achivCompleted == null || !achivCompleted.Completed)
                    ReportGSAchievement(achievement);
            }
        }

        protected virtual void OnAchievementCompleted(string achievementId)
        {
            Action<string> handler = AchievementCompleted;
            if (handler != null) handler(achievementId);
        }
        /// <summary>
        /// Asks the Android package manager for the Play Games launch intent; a null intent or any
        /// exception from the call yields false.
        /// </summary>
        private bool IsPlayServicesInstalled()
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject component = null;
            try
            {
                component = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.google.android.play.games");
                Debug.Log("CanAutoLoginToGameServices a true");
                return component != null;
            }
            catch (Exception)
            {
            }
            Debug.Log("CanAutoLoginToGameServices a false" + (component != null));
            return component != null;
        }
    }
}
