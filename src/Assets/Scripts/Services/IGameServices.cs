/*
 * Contract for a platform game service: login with a success flag, achievement reporting and
 * display, leaderboard display, and stat reports for runs, total carrots, record and distance.
 * AchievementCompleted is raised with a string argument.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Slam;

namespace Assets.Scripts.Services
{
    public interface IGameServices
    {
        event Action<string> AchievementCompleted;

        bool IsServiceInstalled { get; }
        bool IsAvailable { get; }
        List<IGameMilestone> AchievementList { get; set; }

        void Login(Action<bool> onComplete);
        void ReportAchievement(IGameMilestone achievement);
        bool ShowAchievementsUi();
        void ReportCompletedAchievements(ICollection<string> completedAchs);
        void ShowLeaderboardUi(string leaderboard);
        void ReportRuns(int runs);
        void ReportTotalCarrots(long totalCarrots);
        void ReportRecord(double record);
        void ReportTotalDistance(double distance);
    }
}
