/*
 * When attached, sets the per-game distance goal to the player's MaxDistance, replacing the
 * int.MaxValue given to the constructor, and then runs the base distance tracking.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
	public class BeatYourHighscoreMission : ReachDistanceMission
	{
		public BeatYourHighscoreMission(RewardValue rewardType) : base(int.MaxValue, rewardType)
		{
		}

	    public override void SetupMilestone()
	    {
	        Goal = Metrics.PlayerInfo.MaxDistance;
	        base.SetupMilestone();
	    }
    }
}
