/*
 * Works like the boost consumable but runs at level 4 and uses the super-boost sprite; through
 * RocketRide this gives an upward speed of 10 + 2 × 4 = 18, against 12 at level 1.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Game.Player.Modes.Consumables
{
    public class SuperBoostConsumable : RocketRide
    {
        public override PlayerRideType RideType
        {
            get { return PlayerRideType.SuperBoostConsumable; }
        }

        public override void Activate(int level)
        {
            base.Activate(4); // x4 level
            Player.SuperBoostGo.gameObject.SetActive(true);
        }

        public override void Update()
        {
            base.Update();

            Player.SuperBoostGo.flipX = Player.SpriteRenderer.flipX;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            Player.SuperBoostGo.gameObject.SetActive(false);
        }
    }
}
