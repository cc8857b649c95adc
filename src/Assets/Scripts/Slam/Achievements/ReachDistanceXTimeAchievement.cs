/*
 * A single-game achievement that counts runs ending beyond a distance and completes after a given
 * number of them. The count is stored through the base class's integer storage.
 */
using System;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class ReachDistanceXTimeAchievement : GameMilestoneBase
    {
        private readonly float _distance;

        public ReachDistanceXTimeAchievement(int goal, float distance)
            : base(GameMilestoneType.Game, RewardValue.None)
        {
            // Keeps the stored run count between games, as the counter depends on it.
            AlwaysSaveData = true;
            _distance = distance;
            Goal = goal;
            Id += distance;
        }

        public override void SetupMilestone()
        {
            Metrics.GameEnded += Metrics_GameEnded;
        }

        private void Metrics_GameEnded(object sender, EventArgs e)
        {
            // The comparison is strict; with goal 3, the first two qualifying runs store 1 and 2,
            // and the third one completes without storing.
            if (Metrics.Distance > _distance)
            {
                // Register additional
                var newValue = GetInt() + 1;
                if (newValue >= Goal)
                {
                    IsCompleted = true;
                }
                else
                {
                    SetInt(newValue);
                }
            }
        }
        public override void Cleanup()
        {
            Metrics.GameEnded -= Metrics_GameEnded;
            base.Cleanup();
        }
    }
}
