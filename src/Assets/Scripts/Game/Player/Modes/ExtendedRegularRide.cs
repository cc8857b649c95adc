/*
 * Base for rides that deal with enemies themselves. Hitting a laser halts it and relaunches the
 * player from rest, and any disableable item is switched off. Non-enemy triggers go to
 * RegularRide.
 */
using Assets.Scripts.Game.Laser;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public abstract class ExtendedRegularRide : RegularRide
    {
        public override bool OnTriggerCollision(GameObject go)
        {
            if (go.tag != "Enemies")
            {
                return base.OnTriggerCollision(go);
            }

            var laserController = go.GetComponent<LaserController>();
            if (laserController != null)
            {
                laserController.HaltForAwhile();
                Body.velocity = Vector2.zero;
                TriggerJump();
            }

            var disableableItem = go.GetComponent<DisableableItemView>();
            if (disableableItem != null)
            {
                disableableItem.Deactivate();
            }

            // Short-circuits: when RideIsAliveAfterCollision returns true the base handler is
            // skipped and the hit counts as handled; subclasses also apply their per-hit effects
            // inside that method.
            return RideIsAliveAfterCollision() || base.OnTriggerCollision(go);
        }

        public virtual bool RideIsAliveAfterCollision()
        {
            return false;
        }
    }
}
