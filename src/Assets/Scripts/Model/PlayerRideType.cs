/*
 * Ride kinds, as passed to ILog's RideCaught and RideLost; the last two share their names with the
 * boost consumables.
 */
namespace Assets.Scripts.Model
{
    public enum PlayerRideType
    {
        Regular,
        GravityUp,
        GravityCenter,
        Rocket,
        Shield,
        AttractCarrots,
        Ice,
        DoubleJump,
        MegaBunny,
        CarrotPower,
        BoostConsumable,
        SuperBoostConsumable
    }
}
