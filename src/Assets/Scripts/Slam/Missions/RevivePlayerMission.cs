/*
 * Counts down revives. Each PlayerRevived event, raised by GameMetrics.OnPlayerRevived, lowers the
 * remaining count by one, and reaching zero completes the mission and clears the int slot. Setup
 * loads the saved count or starts at Goal. Cleanup unsubscribes and saves an unfinished count
 * before the base drops Metrics.
 */
using System;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class RevivePlayerMission : GameMilestoneBase
    {
        public RevivePlayerMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType) : base(milestoneType, rewardType)
        {
            Goal = goal;
        }

        public override void SetupMilestone()
        {
            Progress = SetupIntOrGetMissionGoal(0);
			Metrics.PlayerRevived += Metrics_PlayerRevived;
        }

        private void Metrics_PlayerRevived(object sender, EventArgs e)
        {
            Progress = Math.Max(Progress - 1, 0);
            if (Progress <= 0)
            {
                IsCompleted = true;
                ClearInt();
            }
        }

        public override void Cleanup()
        {
            Metrics.PlayerRevived -= Metrics_PlayerRevived;
            if (!IsCompleted)
            {
                SetInt((int)Progress);
            }
            base.Cleanup();
        }
    }
}
