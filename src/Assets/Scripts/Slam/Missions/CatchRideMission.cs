/*
 * Counts down ride catches, of one ride type or of any ride when the type is null. The remaining
 * count comes from the int slot at setup and drops by one on each matching RideCaught event, never
 * below zero. Reaching zero completes the mission and clears the slot.
 */
using System;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class CatchRideMission : GameMilestoneBase
    {
        private readonly PlayerRideType? _rideType;

        public CatchRideMission(int goal, PlayerRideType? rideType, GameMilestoneType milestoneType, RewardValue rewardType) : base(milestoneType, rewardType)
        {
            _rideType = rideType;
            Goal = goal;
        }

        public override void SetupMilestone()
        {
            // Returns the saved remaining count, or on first use saves and returns Goal. With Goal
            // 3, three matching catches complete the mission.
            Progress = SetupIntOrGetMissionGoal(0);
            Metrics.RideCaught += Metrics_RideCaught;
        }

        private void Metrics_RideCaught(PlayerRideType ride)
        {
            if (_rideType != null && _rideType != ride)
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
            SetFloat(Progress);
            // The handler must come off while Metrics is still set, before base.Cleanup clears it.
            Metrics.RideCaught -= Metrics_RideCaught;
            base.Cleanup();
        }
    }
}
