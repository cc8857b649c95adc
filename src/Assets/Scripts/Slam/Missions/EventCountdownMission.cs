using System;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    /// <summary>
    /// Base for missions that count down a number of events. Subclasses subscribe to an event and
    /// call DecrementAndCheckIfComplete for each occurrence.
    /// </summary>
    public abstract class EventCountdownMission : GameMilestoneBase
    {
        private readonly object _toCompare;

        protected EventCountdownMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType, object toCompare = null)
            : base(milestoneType, rewardType)
        {
            _toCompare = toCompare;
            Goal = goal;
        }

        public override void SetupMilestone()
        {
            // Loads the saved remaining count, or on first use saves and uses Goal.
            Progress = SetupIntOrGetMissionGoal(0);
        }

        protected void DecrementAndCheckIfComplete(object obj = null)
        {
            // With a filter set, only objects that Equal it count. Boxed enum values compare by
            // value, so the same NpcBuff matches.
            if (_toCompare != null && !_toCompare.Equals(obj))
            {
                return;
            }
            Progress = Math.Max(Progress - 1, 0);
            if (Progress <= 0)
            {
                IsCompleted = true;
                ClearInt();
            }
        }

        public override void Cleanup()
        {
            // An unfinished mission saves its remaining count for the next setup. A finished one
            // has already cleared its slot.
            if (!IsCompleted)
            {
                SetInt((int)Progress);
            }
            base.Cleanup();
        }
    }
}
