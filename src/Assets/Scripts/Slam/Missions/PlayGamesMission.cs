/*
 * Global mission to finish a number of games, measured against GamesPlayed, which MetricLog raises
 * only for runs that were not quit. The absolute target is saved once as current games plus the
 * goal. Progress is the difference, recomputed on GamesPlayed changes.
 */
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Missions
{
    public class PlayGamesMission : GameMilestoneBase
    {
        private readonly int _goal;
        private int _completeGoal;

        public PlayGamesMission(int goal, RewardValue rewardType)
            : base(GameMilestoneType.Global, rewardType)
        {
            _goal = goal;
            Goal = goal;
        }

        public override void SetupMilestone()
        {
            _completeGoal = GetInt();
            if (_completeGoal == 0)
            {
                // Example: 12 games played and a goal of 5 save 17. After 3 more games, 2 remain.
                SetInt(_completeGoal = Metrics.GamesPlayed + _goal);
            }
            Progress = GetProgress();
            ConfigureForProgress(Metrics, OnProgress, GameMetrics.GamesPropertyName);
        }

        private float GetProgress()
        {
            return _completeGoal - Metrics.GamesPlayed;
        }

        private float OnProgress(PropertyChangedEventArgs args, System.ComponentModel.INotifyPropertyChanged instance)
        {
            var newProgress = GetProgress();
            // Not clamped. Completion clears the target, so a later setup saves a new one.
            if (newProgress <= 0)
            {
                IsCompleted = true;
                ClearInt();
            }
            return newProgress;
        }
    }
}
