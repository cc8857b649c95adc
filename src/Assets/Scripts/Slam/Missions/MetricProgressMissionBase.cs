/*
 * Base for missions that add up a metric across sessions toward Goal. The float slot holds the
 * total carried over from earlier sessions. Progress in this sense is that total plus the current
 * metric, and the Progress property shows what is left. Cleanup saves the carried total plus the
 * current metric unless the mission is completed.
 */
using System;
using System.ComponentModel;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Missions
{
    public abstract class MetricFloatProgressMissionBase : GameMilestoneBase
    {
        private readonly string _metricName;
        private float _lastProgress;

        protected abstract float GetMetric();

        protected MetricFloatProgressMissionBase(float goal, string metricName, GameMilestoneType milestoneType, RewardValue rewardType)
            : base(milestoneType, rewardType)
        {
            _metricName = metricName;
            Goal = goal;
            Progress = goal;
        }

        public override void SetupMilestone()
        {
            // Example: 300 saved, Goal 1000 and Distance 0 give 700 left. Reaching Distance 200
            // makes the total 500, leaving 500.
            _lastProgress = Progress = GetFloat();
            Progress = Goal - GetProgress();
            ConfigureForProgress(Metrics, OnProgress, _metricName);
        }

        protected float GetProgress()
        {
            return _lastProgress + GetMetric();
        }

        private float OnProgress(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            var newProgress = GetProgress();
            if (Goal <= newProgress)
            {
                IsCompleted = true;
                ClearFloat();
            }

            // Not clamped, so overshooting returns a negative value.
            return Goal - newProgress;
        }

        public override void Cleanup()
        {
            if (!IsCompleted)
            {
                SetFloat(GetProgress());
            }
            base.Cleanup();
        }
    }
}
