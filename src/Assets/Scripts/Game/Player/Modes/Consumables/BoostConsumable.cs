/*
 * A rocket ride that always runs at level 1, whatever level is requested. It shows the player's
 * boost sprite while active, keeps that sprite facing the same way as the player sprite each
 * frame, and hides it on deactivation.
 */
using Assets.Scripts.Model;

namespace Assets.Scripts.Game.Player.Modes.Consumables
{
    public class BoostConsumable : RocketRide
    {
        public override PlayerRideType RideType
        {
            get { return PlayerRideType.BoostConsumable; }
        }

        public override void Activate(int level)
        {
            base.Activate(1); // Boost cannot be leveled
            Player.BoostGo.gameObject.SetActive(true);
        }

        public override void Update()
        {
            base.Update();

            Player.BoostGo.flipX = Player.SpriteRenderer.flipX;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            Player.BoostGo.gameObject.SetActive(false);
        }
    }
}
