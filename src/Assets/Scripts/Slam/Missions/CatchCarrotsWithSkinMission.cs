/*
 * Carrot countdown that counts only while the player wears the given skin. Appending the skin to
 * Id gives each skin its own storage key.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Missions
{
    public class CatchCarrotsWithSkinMission : CatchCarrotsMission
    {
        private readonly PlayerSkinType _skin;
        private int _goalDifference;

        public CatchCarrotsWithSkinMission(int goal, GameMilestoneType milestoneType, RewardValue rewardType, PlayerSkinType skin)
            : base(goal, milestoneType, rewardType)
        {
            _skin = skin;
            Id = Id + _skin;
        }

        public override void SetupMilestone()
        {
            base.SetupMilestone();
            if (_skin != Metrics.PlayerInfo.CurrentSkin)
            {
                // With another skin, the remaining amount at setup is remembered. Cleanup then
                // rewrites the target as current carrots plus that amount, so carrots from this
                // run do not count. Example: target 140 with 100 carrots leaves 40, and after 10
                // more carrots the target becomes 110 + 40 = 150.
                _goalDifference = (int)GetProgress();
            }
        }

        protected override bool CanUpdateProgress()
        {
            return _skin == Metrics.PlayerInfo.CurrentSkin;
        }

        public override void Cleanup()
        {
            if (_goalDifference != 0 && !IsCompleted)
            {
                SetInt(GetMetric() + _goalDifference);
            }
            _goalDifference = 0;
            base.Cleanup();
        }
    }
}
