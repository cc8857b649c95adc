/*
 * A fan version of the gravity ride that steers the player between three columns at x = -1.6, 0
 * and 1.6. No touch means the centre, a touch left of screen x 400 means left, and any other touch
 * means right. Update only picks the target; FixedUpdate moves the player there while keeping the
 * inherited speed ramp.
 */
using System;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class GravityUpCenter : GravityBoyRide
    {
        private const float MaxXPosition = 1.6f;

        private float _targetX;
        private Transform _transform;

        public GravityUpCenter()
        {
            JumpOnDeactivated = true;
        }

        public override PlayerRideType RideType
        {
            get { return PlayerRideType.GravityCenter; }
        }

        protected override string GetAnimatorVariable()
        {
            return "Fan";
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            _transform = Player.transform;
        }

        /// <summary>
        /// Replaces the inherited Update without calling it, so the base classes' timed end, jump
        /// handling and upward velocity do not apply here.
        /// </summary>
        public override void Update()
        {
            UpdateMaxY();

            if (!Player.Input.IsUserTapping)
            {
                _targetX = 0;
            }
            else if (Player.Input.CurrentTouch.x < 400)
            {
                _targetX = -MaxXPosition;
            }
            else
            {
                _targetX = MaxXPosition;
            }
        }

        public override void FixedUpdate()
        {
            var pos = _transform.position;
            CurrSpeed = Mathf.Lerp(Player.Speed, GravityBoyRide.MaxSpeed, (Time.time - StartTime) / (MaxSpeedTime - StartTime));
            // Within 0.1 of the target, the player snaps onto it and moves straight up with no
            // tilt; otherwise it moves sideways at Player.Speed, tilted 10 degrees against its
            // direction.
            if (Math.Abs(_targetX - pos.x) < 0.1f)
            {
                _transform.position = new Vector3(_targetX, pos.y);
                Body.velocity = new Vector2(0, CurrSpeed);
                SpriteTransform.localRotation = Quaternion.identity;
            }
            else
            {
                var direction = (new Vector3(_targetX, pos.y) - pos).normalized;
                SpriteTransform.localRotation = Quaternion.Euler(0, 0, -Math.Sign(direction.x) * 10);

                Body.velocity = new Vector2(direction.x * Player.Speed, CurrSpeed);
            }
        }

        protected override int ApplyJumpForces(bool forceMax = false)
        {
            return 0;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            SpriteTransform.localRotation = Quaternion.identity;
        }
    }
}
