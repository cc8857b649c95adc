/*
 * A timed gravity ride that pushes the player up at a fixed speed set by the level while a rocket
 * loop sound plays. Enemies it touches are switched off if they are disableable, and they never
 * end the ride.
 */
using Assets.Scripts.Game.Player.Modes.Behaviours;
using Assets.Scripts.Services;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class RocketRide : GravityBoyRide
    {
        private const string AnimatorProp = "Rocket";

        public float RocketSpeed = 10;
        public float RocketSpeedLevelStep = 2;
        public float RocketTime = 5;

        private float _rocketForce;

        public RocketRide()
        {
        }

        public override Model.PlayerRideType RideType
        {
            get { return Model.PlayerRideType.Rocket; }
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            // The duration is RocketTime at every level; the level only raises the speed, which is
            // 10 + 2 × level.
            SetEndTime(RocketTime);
            _rocketForce = RocketSpeed + RocketSpeedLevelStep * level;
            Player.AudioService.StartLoop(Sfx.RocketLoop);
        }

        public override void Deactivate()
        {
            Player.AudioService.StopLoop(Sfx.RocketLoop);
            base.Deactivate();
        }

        protected override string GetAnimatorVariable()
        {
            return AnimatorProp;
        }

        public override void Update()
        {
            base.Update();

            // Runs after GravityBoyRide.Update has set the ramped speed, so the rocket speed
            // replaces it each frame.
            Body.velocity = new Vector2(Body.velocity.x, _rocketForce);
        }

        public override bool OnTriggerCollision(GameObject go)
        {
            // Does not call the base handler, so lasers are not halted and non-enemy triggers are
            // reported as unhandled.
            if (go.tag != "Enemies")
            {
                return false;
            }

            var disableableItem = go.GetComponent<DisableableItemView>();
            if (disableableItem != null)
            {
                disableableItem.Deactivate();
            }

            return true;
        }
    }
}
