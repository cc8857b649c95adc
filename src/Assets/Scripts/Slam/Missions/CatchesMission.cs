/*
 * Three NPC buff missions that differ only in the buff they count: care packages, rotten carrots
 * and rainbow carrots. Each passes its goal, type and reward to CaughtNpcBuffMission. That class
 * counts down one per matching NpcBuffCaught event and ignores every other buff.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Missions
{
    public class CatchACarePackageMission : CaughtNpcBuffMission
    {
        public CatchACarePackageMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType) :
            base(goal, NpcBuff.CarePackage, milestoneType, rewardType)
        {

        }
    }

    public class CatchRottenCarrotMission : CaughtNpcBuffMission
    {
        public CatchRottenCarrotMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType) :
            base(goal, NpcBuff.RottenCarrot, milestoneType, rewardType)
        {

        }
    }

    public class CatchRainbowCarrotMission : CaughtNpcBuffMission
    {
        public CatchRainbowCarrotMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType) :
            base(goal, NpcBuff.RainbowCarrot, milestoneType, rewardType)
        {

        }
    }
}
