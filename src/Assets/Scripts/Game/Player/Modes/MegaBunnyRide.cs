/*
 * Grows the player sprite by level and shrinks it on each enemy hit, and the ride ends once the
 * sprite is back to normal size. A target scale is kept apart from the sprite's actual scale, and
 * Update eases the sprite toward it. Carrots nudge the target up to 3, and an extended collider is
 * switched on for the whole ride.
 */
using System;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Game.Player.Modes
{
    public class MegaBunnyRide : ExtendedRegularRide
    {
        private const float ScalePerLevel = 0.5f;
        private const float EnemyTouchedScaleOffset = 0.6f;
        private const float AnimationTime = 0.05f;
        private const float CarrotScaleIncrement = 0.01f;
        private const float MaxScale = 3;

        private GameObject _spriteGo;
        private float _currScale;

        private Transform _transform;

        public MegaBunnyRide()
        {
            IsTrailEnabled = false;
        }

        public override float DurationRemainingPercentage
        {
            get { return _currScale / MaxScale; }
        }

        public override void Activate(int level)
        {
            base.Activate(level);

            _spriteGo = Player.SpriteRenderer.gameObject;
            _transform = _spriteGo.transform;
            // Level 2 gives a target scale of 1 + 0.5 × 2 = 2.
            _currScale = 1 + ScalePerLevel * level;

            Player.ExtendedCollider.SetActive(true);
            Player.AudioService.PlaySfx(Sfx.MegaBunny);
        }

        public override bool RideIsAliveAfterCollision()
        {
            // The new target is the current sprite scale minus 0.6, never below 1: at 2.0 a hit
            // targets 1.4. The hit itself never ends the ride.
            _currScale = Mathf.Max(_transform.localScale.x - EnemyTouchedScaleOffset, 1);
            return true;
        }

        public override void Update()
        {
            base.Update();

            var currentScale = _transform.localScale.x;
            // Moves 0.05 × timeScale per frame without overshooting, so going from 2.0 to 1.4
            // takes 12 frames at normal time scale.
            if (Math.Abs(currentScale - _currScale) > float.Epsilon)
            {
                if (currentScale > _currScale)
                {
                    currentScale -= Time.timeScale * AnimationTime;
                    currentScale = Mathf.Max(_currScale, currentScale);
                }
                else
                {
                    currentScale += Time.timeScale * AnimationTime;
                    currentScale = Mathf.Min(_currScale, currentScale);
                }

                _transform.localScale = new Vector3(currentScale, currentScale);
            }
            else if (_currScale <= 1)
            {
                DeactivateRide();
            }
        }

        public override bool OnTriggerCollision(GameObject go)
        {
            if (go.tag == "Carrots")
            {
                _currScale = Mathf.Min(_currScale + CarrotScaleIncrement, MaxScale);
            }

            return base.OnTriggerCollision(go);
        }

        public override Model.PlayerRideType RideType
        {
            get { return Model.PlayerRideType.MegaBunny; }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            Player.ExtendedCollider.SetActive(false);
        }
    }
}
