/*
 * The default ride and the base class for the others: it turns taps into charged jumps, handles
 * landing on panels, and can end itself after a set time. A press starts charging, and either
 * releasing it or waiting JumpMaxWaitTime fires Jump. The jump's strength depends on how long the
 * press was held, and the launch pushes the player toward the side opposite their x position.
 * Activate and Deactivate set the ride's animator flag and trail. Subclasses change the behaviour
 * through virtual hooks for forces, sounds, the animator flag and collisions. Player and Body must
 * be assigned before Activate.
 */
using System;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class RegularRide : IPlayerRide
    {
        private const string IsJumpingAnimVar = "IsJumping";

        /// <summary>
        /// True from launch until a panel landing; while it is set, Update only watches for the
        /// press being released.
        /// </summary>
        public bool IsJumping;

        /// <summary>
        /// The time at which a held press fires the jump on its own: the press time plus
        /// JumpMaxWaitTime.
        /// </summary>
        private float _timeToJump;
        private bool _wasJumpPressed;
        /// <summary>
        /// Requires a release between jumps, so a held tap does not launch again after landing.
        /// </summary>
        protected bool WasJumpReleased;

        private float _endTime;
        private bool _isTimedRide;
        private float _duration;

        public float MinJumpMultiplier = 0.3f;
        public float MaxJumpMultiplier = 1.5f;
        public float MinJumpMultiplierToTrail = 1.2f;
        public float JumpMaxWaitTime = 0.12f;

        public RegularRide()
        {
            IsAnimated = false;
            IsTrailEnabled = true;
            PlaysSoundOnCollision = false;
        }

        protected bool IsTrailEnabled { get; set; }

        public bool IsAnimated { get; protected set; }

        public bool PlaysSoundOnCollision { get; set; }

        public bool JumpOnDeactivated { get; protected set; }

        public virtual void Activate(int level)
        {
            var variable = GetAnimatorVariable();
            if (!string.IsNullOrEmpty(variable))
            {
                Player.Animator.SetBool(variable, true);
            }

            Configure();

            if (!IsTrailEnabled)
            {
                Player.AfterImageBehaviour.IsTrailEnabled = false;
            }
        }

        /// <summary>
        /// Each call restarts the countdown from now, so rides can call it again and again until
        /// they actually start.
        /// </summary>
        protected void SetEndTime(float duration)
        {
            _endTime = Time.time;
            _isTimedRide = true;
            _endTime = Time.time + duration;
            _duration = duration;
        }

        private void Configure()
        {
            _wasJumpPressed = false;
            WasJumpReleased = true;
            _timeToJump = 0;
            // Activating while moving sideways faster than 0.1 counts as being mid-jump, so no new
            // jump starts until the player lands.
            IsJumping = Math.Abs(Body.velocity.x) > 0.1;
            Player.AfterImageBehaviour.IsTrailEnabled = false;
        }

        public virtual void Deactivate()
        {
            var variable = GetAnimatorVariable();
            if (!string.IsNullOrEmpty(variable))
            {
                Player.Animator.SetBool(variable, false);
            }

            Player.AfterImageBehaviour.IsTrailEnabled = true;
            _endTime = 0;
            _isTimedRide = false;
        }

        protected bool IsJumpPressed()
        {
            return Player.Input.IsUserTapping;
        }

        protected virtual string GetAnimatorVariable()
        {
            return string.Empty;
        }

        public virtual void Update()
        {
            Player.AfterImageBehaviour.AttachToRigidbody = Player.IsMoving;

            // A timed ride ends by switching the current ride back to Regular; the rest of Update
            // still runs this frame.
            if (_isTimedRide && Time.time > _endTime)
            {
                DeactivateRide();
            }

            if (IsJumping)
            {
                if (!IsJumpPressed())
                {
                    WasJumpReleased = true;
                }

                return;
            }

            if (IsJumpPressed())
            {
                // Only a fresh press after a release starts charging.
                if (!_wasJumpPressed && WasJumpReleased)
                {
                    _timeToJump = Time.time + JumpMaxWaitTime;
                    _wasJumpPressed = true;
                    WasJumpReleased = false;

                    if (IsTrailEnabled)
                    {
                        Player.AfterImageBehaviour.IsTrailEnabled = true;
                    }
                }
            }
            else
            {
                WasJumpReleased = true;
                if (_wasJumpPressed)
                {
                    TriggerJump();
                }
            }

            // Holding past the deadline fires the jump at full charge.
            if (_wasJumpPressed && _timeToJump < Time.time)
            {
                TriggerJump();
            }
        }

        public virtual void FixedUpdate()
        {

        }

        public int TriggerFullJump()
        {
            return Jump();
        }

        protected void DeactivateRide()
        {
            Player.DataContext.CurrentRide = PlayerRideType.Regular;
        }

        protected void TriggerJump()
        {
            // With game input off, the pending press is dropped and the state is reset instead of
            // jumping.
            if (!Player.Input.IsGameInputEnabled)
            {
                Configure();
                return;
            }

            _wasJumpPressed = false;
            Jump();
        }

        private int Jump()
        {
            Player.AudioService.StopLoop(Sfx.SlideLoop);
            Player.AudioService.PlaySfx(GetJumpSfx());

            var facing = ApplyJumpForces();
            SetJump(true);
            return facing;
        }

        protected virtual int ApplyJumpForces(bool forceMax = false)
        {
            // diff is how long the press was held, because _timeToJump is the press time plus the
            // wait. For example, a 0.06 s hold with a wait of 0.12 gives a fraction of 0.5 and a
            // multiplier of 0.3 + 0.5 × 1.2 = 0.9, which is below 1.2, so the trail is cut. Lerp
            // caps longer holds at 1.5.
            var diff = Time.time + JumpMaxWaitTime - _timeToJump;
            if (diff < 0 || forceMax)
            {
                diff = JumpMaxWaitTime;
            }

            var jumpMultiplier = Mathf.Lerp(MinJumpMultiplier, MaxJumpMultiplier, diff / JumpMaxWaitTime);
            if (jumpMultiplier < MinJumpMultiplierToTrail)
            {
                Player.AfterImageBehaviour.IsTrailEnabled = false;
            }

            Body.velocity = Vector2.zero;

            var xTransformCoord = Player.transform.position.x;
            // x / |x| gives the side as ±1; at x = 0 it is NaN, and the side then alternates by
            // whole second, with odd seconds giving 1.
            var horizontalMultiplier = xTransformCoord / Mathf.Abs(Player.transform.position.x);
            horizontalMultiplier = float.IsNaN(horizontalMultiplier)
                ? (int)Time.time % 2 == 1
                    ? 1
                    : -1
                : horizontalMultiplier;

            // The horizontal push points away from the player's side at 1.5 × JumpForceX; the
            // vertical push is JumpForceY scaled by the charge.
            var launchForce = new Vector2(1.5f * horizontalMultiplier * -Player.JumpForceX, Player.JumpForceY * jumpMultiplier);
            Body.AddForce(launchForce, ForceMode2D.Impulse);
            Body.gravityScale = Player.GravityScaleOnJump;

            return Math.Sign(horizontalMultiplier);
        }

        protected virtual void SetJump(bool value)
        {
            IsJumping = value;
            Player.Animator.SetBool(IsJumpingAnimVar, value);
            Player.SetSpritePosition();

            if (!IsJumping)
            {
                // On landing, gravity goes back to 1 and the slide loop restarts; subclasses that
                // override SetJump run their code after this.
                Body.gravityScale = 1;
                Player.AudioService.StartLoop(GetSlideSfx());
            }
        }

        public virtual bool OnCollision(GameObject obj)
        {
            // Only panels count as ground: they end a jump and cut the trail, and anything else is
            // left unhandled.
            if (obj.tag == "Panels")
            {
                if (IsJumping)
                {
                    SetJump(false);
                }

                Player.AfterImageBehaviour.IsTrailEnabled = false;
                return true;
            }

            return false;
        }

        public virtual float DurationRemainingPercentage
        {
            get
            {
                if (!_isTimedRide)
                {
                    return 1;
                }

                // Fraction of the timed duration left: 4 seconds into a 10-second ride gives 0.6.
                // Untimed rides report 1.
                var start = _endTime - _duration;
                return 1 - (Time.time - start) / (_endTime - start);
            }
        }

        public Rigidbody2D Body { get; set; }

        public PlayerBehaviour Player { get; set; }

        public virtual PlayerRideType RideType
        {
            get { return PlayerRideType.Regular; }
        }

        public virtual bool OnTriggerCollision(GameObject go)
        {
            return false;
        }

        protected virtual Sfx GetJumpSfx()
        {
            return Sfx.Jump;
        }

        protected virtual Sfx GetSlideSfx()
        {
            return Sfx.SlideLoop;
        }
    }
}
