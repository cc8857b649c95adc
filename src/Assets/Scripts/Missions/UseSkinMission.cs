/*
 * Completes the mission during setup when the player's current skin is not None and either no skin
 * is required or it matches the required one; no later change is watched.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
	public class UseSkinMission : GameMilestoneBase
	{
		private readonly PlayerSkinType? _skinType;

		public UseSkinMission(PlayerSkinType? skinType, RewardValue rewardType) : base(GameMilestoneType.Game, rewardType)
		{
			_skinType = skinType;
		}

		public override void SetupMilestone()
		{
			var currSkin = Metrics.PlayerInfo.CurrentSkin;

			if (currSkin == PlayerSkinType.None)
			{
				return;
			}

			if (_skinType.HasValue && (_skinType != currSkin || !_skinType.HasValue))
			{
				return;
			}

			IsCompleted = true;
		}
	}
}
