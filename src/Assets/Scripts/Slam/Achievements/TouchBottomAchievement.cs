/*
 * A single-game achievement with a random reward that completes the first time the metrics report
 * a bottom touch.
 */
using System;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class TouchBottomAchievement : GameMilestoneBase
    {
        public TouchBottomAchievement()
            : base(GameMilestoneType.Game, RewardValue.Random)
        {
        }

        public override void SetupMilestone()
        {
            Metrics.BottomTouched += Metrics_BottomTouched;
        }

        private void Metrics_BottomTouched()
        {
            IsCompleted = true;
        }

        public override void Cleanup()
        {
            // Unsubscribes before base cleanup so that later bottom touches no longer reach this
            // instance.
            Metrics.BottomTouched -= Metrics_BottomTouched;
            base.Cleanup();
        }
    }
}
