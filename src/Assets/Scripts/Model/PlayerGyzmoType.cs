/*
 * Kinds of gyzmo; Gyzmo is also one of the store item categories.
 */
namespace Assets.Scripts.Model
{
    public enum PlayerGyzmoType
    {
        BunnySpeed,
        CarrotWallet,
        RewardCarrotBoost,
        CarePackage,
        SkunkRepellent,
        LaserJammer,
        HawkEyes
    }
}
