/*
 * Reach-distance mission with its goal fixed at 145.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
	public class ReachMountainMission : ReachDistanceMission
	{
		public ReachMountainMission(RewardValue rewardType)
		: base(145, rewardType)
		{
		}
	}
}
