/*
 * A global achievement that completes once carrots reach the goal, and formats its description
 * with the goal.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class TotalCarrotCatchAchievement : MetricBiggerThanGoalAchievementBase
    {
        public TotalCarrotCatchAchievement(float goal) : base(GameMilestoneType.Global, goal) {}

        protected override float GetMetric()
        {
            return Metrics.Carrots;
        }

        public override string ToString()
        {
            // The "N" format adds group separators and two decimals in the current culture; for
            // example, 10000 gives 10,000.00 under English settings.
            return string.Format(GetDescriptionFormatString(), Goal.ToString("N"));
        }
    }
}
