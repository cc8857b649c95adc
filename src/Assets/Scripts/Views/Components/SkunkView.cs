/*
 * Drives a skunk enemy that sits at one side of the screen and either misfires or fires a
 * projectile, then jumps to the other side and repeats. Start builds a main chain and a jump
 * sub-chain on a state machine that Update advances once per frame. Jump keeps returning false
 * until the move tween reaches its target, so it is polled each step. _targetX is shared by Jump,
 * InitialState and Deactivate: zero means no jump is in flight. Deactivate stops the machine at
 * once when idle; otherwise InitialState stops it after the jump lands.
 */
using System;
using Assets.IOToolkit.Fsm;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class SkunkView : EnemyView
    {
        private Animator _animator;

        public BoxCollider2D NormalCollider;
        public BoxCollider2D FlipedCollider;
        public SkunkProjectileAnimationView SkunkFireView;

        public float PositionX = -1.9f;
        public float InitialIdleTime = 1f;
        public float JumpAnimationTime = 0.7f;
        public float FireWaitTime = 3;
        public float DistanceToStopJumping = 0.6f;

        private SpriteRenderer _spriteRenderer;

        /// <summary>
        /// Jump destination in X, where 0 means no jump has started; Jump uses it to start the
        /// tween only once, and Deactivate uses it to tell whether the skunk is mid-jump.
        /// </summary>
        private float _targetX;

        private const string AnimatorMissName = "Miss";
        private const string AnimatorJumpName = "Jump";
        private const string AnimatorFiringName = "Firing";

        private bool _deactivate;
        /// <summary>
        /// Number of SkunkRepellent gizmos the player holds (0 if none), which raises the miss
        /// chance in CheckIfMiss.
        /// </summary>
        private int _probMult;
        public bool DeactivateDebug;

        public SkunkView()
        {
            EnemyType = EnemyType.Skunk;
        }

        protected override void Start()
        {
            base.Start();

            _animator = GetComponent<Animator>();
            _spriteRenderer = GetComponent<SpriteRenderer>();

            var sm = StateMachine.GetConfiguration();
            // Jump sub-chain: raise the Jump flag, clear the firing and miss flags, move across,
            // then go back to InitialState, which clears Jump and enables the collider for the new
            // side.
            sm.RegisterSubStateMachine().StartAt(PrepareToJump).Then(DisableFiring).Then(Jump).Then(InitialState).End();

            // Main chain: idle, then roll CheckIfMiss; a miss shows the miss animation and waits
            // FireWaitTime, otherwise firing starts, the projectile launches halfway through
            // FireWaitTime, and the other half is waited out; both branches end at PrepareToJump,
            // where the sub-chain starts.
            sm.StartAt(InitialState).Wait(InitialIdleTime).Fork(CheckIfMiss).OnTrue(Miss)
                .Wait(FireWaitTime).Then(PrepareToJump)
                .OnFalse(Fire).Wait(FireWaitTime / 2).Then(FireProjectile).Wait(FireWaitTime / 2).Then(PrepareToJump);

            StateMachine.Start();

            _probMult = GetService<PlayerController>().Player.Gyzmos.Get(PlayerGyzmoType.SkunkRepellent, 0);
        }

        private bool FireProjectile(StateMachineData data)
        {
            // The projectile direction follows the sprite's flipX, which Jump sets from the
            // landing side.
            SkunkFireView.Fire(_spriteRenderer.flipX);
            return true;
        }

        private bool Miss(StateMachineData data)
        {
            _animator.SetBool(AnimatorMissName, true);
            return true;
        }

        private bool CheckIfMiss()
        {
            // Miss chance is 0.1 plus 0.1 per repellent, so 2 repellents give 0.1 + 0.2 = 0.3.
            return RandomHelpers.GetProbability(0.1f + 0.1f * _probMult);
        }

        private bool InitialState(StateMachineData data)
        {
            _targetX = 0;
            _animator.SetBool(AnimatorJumpName, false);
            if (!_deactivate)
            {
                // Exactly one collider is on, matching the facing Jump set; this is skipped once
                // deactivated so the colliders Deactivate turned off stay off.
                NormalCollider.enabled = !_spriteRenderer.flipX;
                FlipedCollider.enabled = _spriteRenderer.flipX;
            }
            else
            {
                // A Deactivate that arrived mid-jump takes effect here, after the landing.
                StateMachine.Stop();
            }

            return true;
        }

        private void Update()
        {
            StateMachine.Step();
        }

        private bool Jump(StateMachineData data)
        {
            if (_targetX == 0)
            {
                // The target mirrors the current X and is pulled toward the centre by
                // DistanceToStopJumping: from x = -1.9 with distance 0.6, the target is 1.9, then
                // 1.9 + 1 * -0.6 = 1.3.
                _targetX = -transform.position.x;
                _targetX += Math.Sign(_targetX)*-DistanceToStopJumping;
                gameObject.transform.DOLocalMoveX(_targetX, JumpAnimationTime);
            }


            if (Math.Abs(transform.position.x - _targetX) < 0.0001f)
            {
                // After landing, snap out to the rest position on the target side: with target
                // 1.3, X becomes -1.9 * 1 * -1 = 1.9, and flipX becomes true because X > 0.
                transform.position =
                    new Vector3(PositionX*Math.Sign(_targetX)*-1, transform.position.y);
                _spriteRenderer.flipX = transform.position.x > 0;
                return true;
            }
            return false;
        }

        private bool PrepareToJump(StateMachineData data)
        {
            _animator.SetBool(AnimatorJumpName, true);
            return true;
        }

        private bool DisableFiring(StateMachineData data)
        {
            _animator.SetBool(AnimatorFiringName, false);
            _animator.SetBool(AnimatorMissName, false);
            return true;

        }

        private bool Fire(StateMachineData data)
        {
            _animator.SetBool(AnimatorFiringName, true);
            return true;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            _deactivate = true;
            if (_targetX == 0)
            {
                StateMachine.Stop();
                // An idle skunk snaps to the rest position on its current side: at x = 1.3, 1 *
                // 1.9 gives 1.9.
                transform.position = new Vector3(Math.Sign(transform.position.x)*-PositionX, transform.position.y);
            }
            SkunkFireView.StopFiring();
            // Both colliders go off whether or not a jump is in flight.
            FlipedCollider.enabled = NormalCollider.enabled = false;
        }
    }
}
