/*
 * Two bases for missions that count down to an absolute target on one named GameMetrics property,
 * one for ints and one for floats. Setup loads the target, or saves it as current metric plus
 * Goal. It then sets Progress to the remaining amount and passes OnProgress to
 * ConfigureForProgress with the property name. OnProgress returns the remaining amount, clamped at
 * zero. Reaching zero completes the mission and clears the saved target.
 */
using System;
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Missions
{
    public abstract class MetricIntCountdownMissionBase : GameMilestoneBase
    {
        private readonly string _metricName;
        private int _completeGoal;

        protected abstract int GetMetric();

        protected MetricIntCountdownMissionBase(int goal, string metricName, GameMilestoneType milestoneType, RewardValue rewardType)
            : base(milestoneType, rewardType)
        {
            _metricName = metricName;
            Goal = goal;
        }

        public override void SetupMilestone()
        {
            // Example: a first setup with 30 carrots and Goal 50 saves 80. A later setup with 60
            // carrots loads 80 and shows 20 remaining.
            _completeGoal = SetupIntOrGetMissionGoal(GetMetric());
            Progress = GetProgress();
            // A negative remainder means the metric has already passed the saved target. The
            // target is dropped and setup runs again, and the second pass saves metric + Goal.
            if (Progress < 0)
            {
                ClearInt();
                SetupMilestone();
                return;
            }
            ConfigureForProgress(Metrics, OnProgress, _metricName);
        }

        protected float GetProgress()
        {
            return _completeGoal - GetMetric();
        }

        private float OnProgress(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            // While a subclass blocks updates, the last Progress is returned unchanged.
            if (!CanUpdateProgress())
            {
                return Progress;
            }
            // Clamped at zero, so 85 carrots against a target of 80 reports 0.
            var newProgress = Math.Max(GetProgress(), 0);
            if (newProgress <= 0)
            {
                IsCompleted = true;
                ClearInt();
            }
            return newProgress;
        }

        protected virtual bool CanUpdateProgress()
        {
            return true;
        }
    }

    public abstract class MetricFloatCountdownMissionBase : GameMilestoneBase
    {
        private readonly string _metricName;
        private float _completeGoal;

        protected abstract float GetMetric();

        protected MetricFloatCountdownMissionBase(float goal, string metricName, GameMilestoneType milestoneType, RewardValue rewardType)
            : base(milestoneType, rewardType)
        {
            _metricName = metricName;
            Goal = goal;
        }

        public override void SetupMilestone()
        {
            // Same flow as the int version, but with the float slot and no reset for a negative
            // remainder.
            _completeGoal = SetupFloatOrGetMissionGoal(GetMetric());
            Progress = GetProgress();
            ConfigureForProgress(Metrics, OnProgress, _metricName);
        }

        private float GetProgress()
        {
            return _completeGoal - GetMetric();
        }

        private float OnProgress(PropertyChangedEventArgs args, System.ComponentModel.INotifyPropertyChanged instance)
        {
            var newProgress = Math.Max(GetProgress(), 0);
            if (newProgress <= 0)
            {
                IsCompleted = true;
                ClearFloat();
            }
            return newProgress;
        }
    }
}
