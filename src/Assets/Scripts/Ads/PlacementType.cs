/*
 * Ad placement kinds and a two-state availability flag; NotAvailable is the flag's default value.
 */
namespace Assets.Scripts.Ads
{
    public enum PlacementType
    {
        SkippableInterstitial,
        NonSkippableInterstitial,
        RewardedInterstitial
    }

    public enum PlacementAvailable
    {
        NotAvailable,
        Available
    }
}
