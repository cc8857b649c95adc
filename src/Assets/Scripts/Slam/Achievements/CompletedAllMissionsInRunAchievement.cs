/*
 * An achievement for a single game, with no reward, that checks at game end whether the run
 * completed at least three missions.
 */
using System;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class CompletedAllMissionsInRunAchievement : GameMilestoneBase
    {
        public CompletedAllMissionsInRunAchievement()
            : base(GameMilestoneType.Game, RewardValue.None)
        {
        }

        public override void SetupMilestone()
        {
            Metrics.GameEnded += Metrics_GameEnded;
        }

        private void Metrics_GameEnded(object sender, EventArgs e)
        {
            IsCompleted = Metrics.MissionsCompleted.Count >= 3;
        }

        public override void Cleanup()
        {
            // Unsubscribes before base cleanup so that later game ends no longer update this
            // achievement.
            Metrics.GameEnded -= Metrics_GameEnded;
            base.Cleanup();
        }
    }
}
