/*
 * A milestone with a kind and a reward tier, bound to a GameMetrics instance by Attach and
 * released by Detach.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam
{
    public interface IGameMilestone : IMilestone
    {
        GameMilestoneType MilestoneType { get; }
        RewardValue RewardType { get; }

        void Attach(GameMetrics metrics);
        void Detach();
    }
}
