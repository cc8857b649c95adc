/*
 * Lets the player jump again in mid-air up to the activation level, and level 5 means no limit;
 * landing on a panel refills the jumps.
 */
using Assets.Scripts.Game.Player.Modes.Behaviours;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class DoubleJumpRide : ExtendedRegularRide
    {
        private int _jumpCount;
        private int _maxJumps;

        public DoubleJumpRide()
        {
            IsAnimated = false;
        }

        /// <summary>
        /// Share of extra jumps left: at level 3 after one extra jump, 1 − 1/3 ≈ 0.67.
        /// </summary>
        public override float DurationRemainingPercentage
        {
            get { return 1 - (float)_jumpCount / _maxJumps; }
        }

        public override void Activate(int level)
        {
            base.Activate(level);
            _maxJumps = level;
            if (level == 5)
            {
                _maxJumps = int.MaxValue;
            }
        }

        public override bool OnCollision(GameObject obj)
        {
            if (obj.tag != "Panels")
            {
                return false;
            }

            // Only a slow landing (speed under 5) goes through the base landing, which ends the
            // jump state; a faster hit returns true while the player is still jumping.
            _jumpCount = 0;
            if (Body.velocity.magnitude < 5f)
            {
                return base.OnCollision(obj);
            }

            return true;
        }

        public override void Update()
        {
            if (IsJumping && WasJumpReleased && IsJumpPressed() && _jumpCount < _maxJumps)
            {
                // Needs a fresh tap after a release; clearing IsJumping lets base.Update below
                // treat this tap as a new jump press, and the trail and effect mark the extra
                // jump.
                IsJumping = false;
                Player.AfterImageBehaviour.IsTrailEnabled = true;
                var instance = ResourceInstantiator.AddDoubleJumpEffect(Player.transform);
                instance.GetComponent<DoubleJumpEffect>().Player = Player;
                _jumpCount++;
            }

            base.Update();
        }

        public override PlayerRideType RideType => PlayerRideType.DoubleJump;
    }
}
