/*
 * Builds a milestone key by joining its Id, RewardType and Goal with no separator.
 */
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Slam;

namespace Assets.Scripts.Helpers
{
    public static class MissionHelpers
    {
        public static string GetUniqueId(this IGameMilestone m)
        {
            return m.Id + m.RewardType + m.Goal;
        }
    }
}
