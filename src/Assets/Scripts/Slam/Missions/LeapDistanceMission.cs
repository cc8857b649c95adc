/*
 * Global distance mission that adds Distance across runs toward the goal. Its base keeps the
 * running total in the float slot.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class LeapDistanceMission : MetricFloatProgressMissionBase
    {
        public LeapDistanceMission(int goal, RewardValue rewardType)
            : base(goal, "Distance", GameMilestoneType.Global, rewardType)
        {
        }

        protected override float GetMetric()
        {
            return Metrics.Distance;
        }
    }
}
