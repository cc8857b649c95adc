/*
 * Counts carrots toward a target. The base saves Carrots + goal at setup and reports the remaining
 * amount whenever the Carrots property changes.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class CatchCarrotsMission : MetricIntCountdownMissionBase
    {
        public CatchCarrotsMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType)
            : base(goal, "Carrots", milestoneType, rewardType)
        {

        }

        protected override int GetMetric()
        {
            return Metrics.Carrots;
        }
    }
}
