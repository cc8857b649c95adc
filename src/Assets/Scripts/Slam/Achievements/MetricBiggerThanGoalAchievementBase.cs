/*
 * A base for achievements that complete once a metric, supplied by the subclass, reaches a fixed
 * goal. The handler is registered through Configure and runs on metric changes.
 */
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public abstract class MetricBiggerThanGoalAchievementBase : GameMilestoneBase
    {
        private readonly float _goal;

        protected abstract float GetMetric();

        protected MetricBiggerThanGoalAchievementBase(GameMilestoneType type, float goal) : base(type, RewardValue.None)
        {
            _goal = goal;
            Goal = goal;
            // Appending the goal gives each threshold its own Id; for example, goal 500 adds
            // "500".
            Id += goal;
        }

        public override void SetupMilestone()
        {
           Configure(Metrics, OnMetricChanged);
        }

        private void OnMetricChanged(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            // Only ever sets true, so a completed achievement is never reset here; a metric equal
            // to the goal is enough.
            if (GetMetric() >= _goal)
            {
                IsCompleted = true;
            }
        }

    }
}
