/*
 * Base view for NPCs that move vertically at their own Speed, corrected by the player's vertical
 * velocity, from a fixed start point until they pass EndPosition. ActivateNpc places the NPC on a
 * random side and starts the motion. Restart deactivates it and returns it to the start point,
 * ready for another activation.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Game.Npcs
{
    public class ClimbingNpcView : IoView
    {
        public float Speed = 1;
        public Vector2 StartPosition;
        public Vector2 EndPosition;
        protected PlayerBehaviour Player;
        private Rigidbody2D _playerRb;
        private Rigidbody2D _rb;
        /// <summary>
        /// FixedUpdate moves the NPC only while this is true; Restart clears it.
        /// </summary>
        public bool IsActive;

        protected override void Start()
        {
            StartPosition = transform.position;
            // Only the y of EndPosition is used; the added x has no effect on the checks.
            EndPosition = transform.position + new Vector3(StartPosition.x, Camera.main.orthographicSize * 2.5f);
            base.Start();
            
        }

        public virtual void ActivateNpc(PlayerBehaviour player)
        {
            transform.position = StartPosition;
            // Flips the x to either side with even odds.
            transform.position = new Vector3(StartPosition.x * (RandomHelpers.Get5050() ? -1 : 1), StartPosition.y);
            Player = player;
            _playerRb = player.GetComponent<Rigidbody2D>();
            _rb = GetComponent<Rigidbody2D>();
            IsActive = true;
        }

        private void FixedUpdate()
        {
            if (!IsActive)
                return;

            if (Player == null)
                return;

            _rb.velocity = new Vector2(0, Speed);
            if (Player.IsMoving)
            {
                // While the player moves, the NPC's velocity is reduced by the player's vertical
                // velocity.
                _rb.velocity -= new Vector2(0, _playerRb.velocity.y);
            }

            // The sign of Speed sets which way EndPosition is passed; a Speed of 0 never ends the
            // run.
            if (Speed > 0)
            {
                if (transform.position.y > EndPosition.y)
                {
                    Restart();
                }
                return;
            }
            if (Speed < 0)
            {
                if (transform.position.y < EndPosition.y)
                {
                    Restart();
                }
                return;
            }
        }

        protected void Restart()
        {
            IsActive = false;
            _rb.velocity = Vector2.zero;
            // Returns to the unmirrored StartPosition.
            transform.position = StartPosition;
        }
    }
}
