/*
 * Builds localisation keys by appending a suffix to a resource id and looks them up through
 * ResourceManager.GetString. Achievement names and descriptions use the milestone key from
 * MissionHelpers as the base id.
 */
using Assets.IOToolkit.Resources;
using Assets.Scripts.Slam;

namespace Assets.Scripts.Helpers
{
    public static class ResourceHelpers 
    {
        public const string NameSuffix = "_Name";
        public const string DescriptionSuffix = "_Desc";
        public const string FormatSuffix = "_Format";


        /// <summary>
        /// Returns only the key, with no lookup; GetName looks up this same key.
        /// </summary>
        public static string GetNameId(this string resourceId)
        {
            return resourceId + NameSuffix;
        }

        public static string GetName(this string resourceId)
        {
            return ResourceManager.GetString(resourceId + NameSuffix);
        }

        public static string GetDescription(this string resourceId)
        {
            return ResourceManager.GetString(resourceId + DescriptionSuffix);
        }

        /// <summary>
        /// Uses the milestone's own ToString, with no resource lookup.
        /// </summary>
        public static string GetMissionDescription(this IGameMilestone milestone)
        {
            return milestone.ToString();
        }
        public static string GetAchievementName(this IGameMilestone milestone)
        {
            return MissionHelpers.GetUniqueId(milestone).GetName();
        }

        public static string GetAchievemenDesc(this IGameMilestone milestone)
        {
            return MissionHelpers.GetUniqueId(milestone).GetDescription();
        }

    }
}
