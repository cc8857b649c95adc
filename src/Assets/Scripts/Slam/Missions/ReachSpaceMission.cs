/*
 * Reach-distance mission with its goal fixed at 222.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
	public class ReachSpaceMission : ReachDistanceMission
	{
		public ReachSpaceMission(RewardValue rewardType) : base(222, rewardType)
		{
		}
	}
}
