/*
 * Distance mission that counts only while the player wears the given skin. With another skin,
 * setup removes the distance binding and cleanup skips the base cleanup, so this run leaves the
 * saved progress untouched.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class LeapDistanceInSkinMission : LeapDistanceMission
    {
        private readonly PlayerSkinType _skin;

        public LeapDistanceInSkinMission(int goal, PlayerSkinType skin, RewardValue rewardType) : base(goal, rewardType)
        {
            _skin = skin;
            Id += skin;
        }

        public override void SetupMilestone()
        {
            base.SetupMilestone();
            if (_skin != Metrics.PlayerInfo.CurrentSkin)
            {
                ClearBindings();
            }
        }

        public override void Cleanup()
        {
            if (_skin == Metrics.PlayerInfo.CurrentSkin)
            {
                base.Cleanup();
            }
        }
    }
}
