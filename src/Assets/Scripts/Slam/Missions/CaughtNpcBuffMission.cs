/*
 * Counts down NpcBuffCaught events. With a buff given, only that buff counts; with null, every
 * buff counts. Setup loads the remaining count through the base and then subscribes. Cleanup
 * unsubscribes before the base saves the count and drops Metrics.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;
using UnityEngine;

namespace Assets.Scripts.Slam.Missions
{
    public class CaughtNpcBuffMission : EventCountdownMission
    {
        public CaughtNpcBuffMission(int goal, NpcBuff? buff, GameMilestoneType milestoneType, RewardValue rewardType) :
            base(goal, milestoneType, rewardType, buff)
        {

        }

        public override void SetupMilestone()
        {
            base.SetupMilestone();
            Metrics.NpcBuffCaught += Metrics_NpcBuffCaught;
        }

        private void Metrics_NpcBuffCaught(NpcBuff buff)
        {
            Debug.Log(buff);
            DecrementAndCheckIfComplete(buff);
        }

        public override void Cleanup()
        {
            Metrics.NpcBuffCaught -= Metrics_NpcBuffCaught;
            base.Cleanup();
        }
    }
}
