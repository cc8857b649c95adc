/*
 * A global achievement that completes once total distance reaches the goal, and formats its
 * description with the goal.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    public class TotalDistanceAchievement : MetricBiggerThanGoalAchievementBase
    {
        public TotalDistanceAchievement(float goal) : base(GameMilestoneType.Global, goal)
        {
        }

        protected override float GetMetric()
        {
            return Metrics.TotalDistance;
        }

        public override string ToString()
        {
            // Uses the default float formatting, so there are no group separators.
            return string.Format(GetDescriptionFormatString(), Goal);
        }
    }
}
