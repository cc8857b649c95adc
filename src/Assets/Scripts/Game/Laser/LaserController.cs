/*
 * Drives the rising laser hazard through a state machine built in Start. It waits until the player
 * is 1.5 units above it, switches on its colliders and animation, and then follows the player.
 * While halted, it switches its colliders off, creeps, and switches them back on when the halt
 * expires. Its vertical speed scales with the current level and is offset by the player's own
 * vertical velocity while the player moves. A null Player, which GameController sets during death,
 * zeroes the velocity in every state.
 */
using Assets.IOToolkit.Behaviours;
using Assets.IOToolkit.Fsm;
using Assets.IOToolkit.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Game.Laser
{
    public class LaserController : IoView
    {
        public float MaxRelativeSpeed;
        public float MinRelativeSpeed;
        public float HaltTime;
        public PlayerBehaviour Player;
        private Rigidbody2D _body;
        private Rigidbody2D _playerBody;
        private LevelViewModel _levelViewModel;
        private bool _halted;
        private float _haltStopTime;
        private Collider2D[] _colliders;
        /// <summary>
        /// Height the player must be above the laser before it starts.
        /// </summary>
        private const float DistanceOffet = 1.5f;

        protected override void Start()
        {
            base.Start();
            _body = GetComponent<Rigidbody2D>();
            _playerBody = Player.GetComponent<Rigidbody2D>();
            _levelViewModel = GetService<LevelViewModel>();
            _colliders = GetComponents<Collider2D>();

            // HaltForAwhile sets _halted, so the halt branch runs with the colliders off and
            // returns to following once SpinHaltAndUpdatePosition reports that the halt time is
            // over.
            StateMachine.GetConfiguration()
                .StartAt(WaitForPlayer)
                    .Then(StartLaser)
                    .Then(FollowPlayer)
                    .If(() => _halted).False(FollowPlayer).True()
                        .ThenDisableColliders2D(gameObject)
                            .Then(ClearBodyAndFlags)
                            .Then(SpinHaltAndUpdatePosition)
                        .ThenEnableColliders2D(gameObject)
                .Then(FollowPlayer);

            StateMachine.Start();
        }

        private const string ActivateTriggerName = "IsActivated";
        bool StartLaser(StateMachineData data)
        {
            for (int i = 0; i < _colliders.Length; i++)
            {
                _colliders[i].enabled = true;
            }
            var animator = GetComponentInChildren<Animator>();
            animator.SetTrigger(ActivateTriggerName);
            return true;
        }

        private bool ClearBodyAndFlags(StateMachineData data)
        {
            _halted = false;
            _body.velocity = Vector2.zero;
            return true;
        }

        /// <summary>
        /// Stays in the waiting state until the player's y exceeds the laser's y plus 1.5.
        /// </summary>
        private bool WaitForPlayer(StateMachineData data)
        {
            if (!PlayerIsAlive())
            {
                return false;
            }
            return Player.transform.position.y > transform.position.y + DistanceOffet;
        }

        /// <summary>
        /// Always returns false, so this step never reports completion on its own; leaving it
        /// depends on the _halted condition.
        /// </summary>
        private bool FollowPlayer(StateMachineData data)
        {
            if (!PlayerIsAlive())
            {
                return false;
            }

            ApplyLaserVelocity();
            // This zeroes the laser speed when the player is at or below the laser, but
            // ApplyPlayerVelocity still subtracts the player's motion afterwards.
            EnsurePlayerPosition();
            ApplyPlayerVelocity();
            return false;
        }

        private void EnsurePlayerPosition()
        {
            if (Player.transform.position.y <= transform.position.y)
            {
                _body.velocity = Vector2.zero;
            }
        }

        private bool PlayerIsAlive()
        {
            if (Player == null)
            {
                _body.velocity = Vector2.zero;
                return false;
            }
            return true;
        }

        private bool SpinHaltAndUpdatePosition(StateMachineData data)
        {
            if (!PlayerIsAlive())
            {
                return false;
            }

            // While the player moves, the laser creeps at 0.1 times the player's speed. The
            // inspector values are swapped out and restored around the shared velocity helpers.
            if (Player.IsMoving)
            {
                var tmpMaxValue = MaxRelativeSpeed;
                var tmpMinValue = MinRelativeSpeed;
                MaxRelativeSpeed = 0.1f;
                MinRelativeSpeed = 0.1f;
                ApplyLaserVelocity();
                EnsurePlayerPosition();
                ApplyPlayerVelocity();
                MaxRelativeSpeed = tmpMaxValue;
                MinRelativeSpeed = tmpMinValue;
            }
            // Completes once the deadline set by HaltForAwhile is reached; Time.time is scaled, so
            // the halt does not count down while time is frozen.
            return _haltStopTime <= Time.time;
        }

        public void Update()
        {
            StateMachine.Step();
        }

        void ApplyLaserVelocity()
        {
            _body.velocity = new Vector2(0, Player.Speed * GetRelativeSpeed());
        }

        void ApplyPlayerVelocity()
        {
            if (Player.IsMoving)
            {
                // Subtracts the player's vertical velocity from the laser's velocity.
                _body.velocity -= new Vector2(0, _playerBody.velocity.y);
            }
        }

        private float GetRelativeSpeed()
        {
            // Mathf.Lerp clamps the level fraction to 0..1. For example, with Min 0.5, Max 1.5 and
            // level 5 of 10, the factor is 1.0.
            return Mathf.Lerp(MinRelativeSpeed, MaxRelativeSpeed, _levelViewModel.CurrentLevel / (float)LevelViewModel.MaxLevel);
        }

        public void HaltForAwhile()
        {
            _halted = true;
            _haltStopTime = Time.time + HaltTime;
        }
    }
}
