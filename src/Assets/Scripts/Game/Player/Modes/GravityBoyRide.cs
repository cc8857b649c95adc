/*
 * Carries the player upward at a speed that ramps from the player's base speed to MaxSpeed. It
 * lowers Player.MaxY while active and restores it on deactivation. Jumps here are sideways pushes
 * toward the centre with the sprite tilted, instead of RegularRide's arcing launch.
 */
using System;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class GravityBoyRide : RegularRide
    {
        private const string AnimatorProp = "NoGravity";

        public const float MaxSpeed = 14;
        public const float SecondsPerLevel = 5;
        public const float TimeToMaxSpeed = 5;

        protected float CurrSpeed;
        protected float MaxSpeedTime;
        protected float StartTime;

        private Transform _transform;
        private float _oldMaxY;

        protected Transform SpriteTransform;

        public GravityBoyRide()
        {
            // With no wait time, a held press fires the jump on the next frame instead of
            // charging.
            JumpMaxWaitTime = 0;
            IsTrailEnabled = false;
            IsAnimated = true;
        }

        public override PlayerRideType RideType
        {
            get { return PlayerRideType.GravityUp; }
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            CurrSpeed = Player.Speed;
            StartTime = Time.time;
            // The level stretches the ramp: level 2 reaches MaxSpeed 5 + 2 × 5 = 15 seconds after
            // activation.
            MaxSpeedTime = StartTime + TimeToMaxSpeed + level * SecondsPerLevel;
            _transform = Player.transform;
            SpriteTransform = Player.SpriteRenderer.transform;
            _oldMaxY = Player.MaxY;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            SpriteTransform.localRotation = Quaternion.identity;
            Player.MaxY = _oldMaxY;
        }

        protected override string GetAnimatorVariable()
        {
            return AnimatorProp;
        }

        protected override void SetJump(bool value)
        {
            base.SetJump(value);
            var rotation = Quaternion.identity;

            if (value)
            {
                // The sprite tilts 10 degrees, and the sign follows which side of x = 0 the player
                // is on.
                rotation = Quaternion.Euler(0, 0, Math.Sign(_transform.position.x) * 10);
            }

            SpriteTransform.localRotation = rotation;
        }

        public override void Update()
        {
            base.Update();

            UpdateMaxY();

            // Lerp clamps its fraction, so the speed holds at MaxSpeed after MaxSpeedTime; halfway
            // through a 10-second ramp from base speed 6 it is 10.
            CurrSpeed = Mathf.Lerp(Player.Speed, MaxSpeed, (Time.time - StartTime) / (MaxSpeedTime - StartTime));
            Body.velocity = new Vector2(Body.velocity.x, CurrSpeed);
        }

        protected void UpdateMaxY()
        {
            // Lowers the cap by 3 units per second until it reaches -3.
            if (Player.MaxY > -3)
            {
                Player.MaxY -= Time.deltaTime * 3;
            }
        }

        protected override int ApplyJumpForces(bool forceMax = false)
        {
            var xCoord = _transform.position.x;
            Player.AfterImageBehaviour.IsTrailEnabled = false;
            Body.velocity = Vector2.zero;
            // The impulse grows with the distance from x = 0 and points back toward it; the facing
            // returned is the sign of x, which is 0 at exactly the centre.
            Body.AddForce(new Vector2(1 * xCoord * -Player.Speed, 0), ForceMode2D.Impulse);
            return Math.Sign(xCoord);
        }

        protected override Sfx GetSlideSfx()
        {
            return Sfx.None;
        }
    }
}
