/*
 * Single-use items a player can spend, such as boosts and a revive.
 */
namespace Assets.Scripts.Model
{
    public enum PlayerConsumableType
    {
        Boost,
        SuperBoost,
        RandomRide,
        DoubleCarrots,
        Revive
    }
}
