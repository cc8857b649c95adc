/*
 * Fixed placement tables for each ad network, each keyed by placement id. Every placement pairs
 * its fixed id and type with a mutable availability state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Ads
{
    public class AdPlacement
    {
        public AdPlacement(string id, PlacementType type)
        {
            Id = id;
            Type = type;
        }

        public string Id { get; private set; }
        public PlacementType Type { get; private set; }
        /// <summary>
        /// Starts as NotAvailable, the enum's zero value, until something sets it.
        /// </summary>
        public PlacementAvailable State { get; set; }
    }

    public static class AdServiceConstants
    {
        /// <summary>
        /// These dictionaries are static and shared, so a State change made through one reference
        /// is seen by every user of the table.
        /// </summary>
        public static readonly Dictionary<string, AdPlacement> AdMobPlacements = Placements(
            new AdPlacement("admob-interstitial", PlacementType.SkippableInterstitial),
            new AdPlacement("admob-rewarded", PlacementType.RewardedInterstitial));

        public static readonly Dictionary<string, AdPlacement> UnityAdPlacements = Placements(
            new AdPlacement("unity-interstitial", PlacementType.SkippableInterstitial),
            new AdPlacement("unity-rewarded", PlacementType.RewardedInterstitial));

        public static readonly Dictionary<string, AdPlacement> VunglePlacements = Placements(
            new AdPlacement("vungle-interstitial", PlacementType.SkippableInterstitial),
            new AdPlacement("vungle-video", PlacementType.NonSkippableInterstitial),
            new AdPlacement("vungle-rewarded", PlacementType.RewardedInterstitial));

        /// <summary>
        /// ToDictionary throws ArgumentException on a duplicate id, which would fail while the
        /// class is initialized.
        /// </summary>
        private static Dictionary<string, AdPlacement> Placements(params AdPlacement[] placements)
        {
            return placements.ToDictionary(p => p.Id);
        }
    }
}
