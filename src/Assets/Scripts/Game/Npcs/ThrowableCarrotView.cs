/*
 * A carrot thrown by an NPC. It arcs to a random spot in the upper part of the screen, then checks
 * for overlaps with other carrots, enemies or rides, and keeps hopping upward until the spot is
 * clear. Finally it attaches to the level manager's next layer as a collectible trigger in the
 * Items layer. Configure must supply the player and level manager before the final step, because
 * that step reads _levelManager.
 */
using Assets.IOToolkit.Fsm;
using Assets.IOToolkit.Game.Actions;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using Assets.Scripts.Game.Level;
using Assets.Scripts.Slam.Data;
using UnityEngine;

namespace Assets.Scripts.Game.Npcs
{
    public class ThrowableCarrotView : StateMachineView
    {
        PlayerBehaviour _player;
        public float ModX;
        public float MaxY;
        public float Duration = 2;
        public float CollisionHandlingMovementDuration = 0.2f;

        private float _startTime;
        private Vector3 _startPos;
        private Vector3 _endPos;
        private bool _isInEndPosition;
        private float _spriteSizeHeight;
        private bool _collided;
        private LevelManager _levelManager;

        protected override void Start()
        {
            base.Start();
            MaxY = Camera.main.orthographicSize * 0.9f;
            _spriteSizeHeight = GetComponent<SpriteRenderer>().bounds.size.y * 1.5f;

            // After each landing it waits 0.2 seconds for trigger stays to report overlaps; on an
            // overlap it moves again, otherwise it attaches.
            StateMachine.GetConfiguration()
                .StartAt(Initialize)
                .Then(Move)
                .Then(PrepareForCollision)
                .Wait(0.2f)
                .If(Collision).True(Move).False(AttachToPlatformAndChangeLayers).Then().ResetAndStop();

            StateMachine.Start();
        }

        public void Configure(PlayerBehaviour player, LevelManager levelManager)
        {
            _player = player;
            _levelManager = levelManager;
        }

        public bool Initialize(StateMachineData data)
        {
            // The x is within ±ModX. The y runs from max(1.1 × current y, 0) up to MaxY, so a
            // carrot thrown from y -2 targets 0..MaxY, while one thrown from y 3 targets
            // 3.3..MaxY.
            var endPos = new Vector3(Random.Range(-ModX, ModX), Random.Range(Mathf.Max(transform.position.y * 1.1f, 0), MaxY));
            InitializeForMovement(endPos);
            
            return true;
        }

        private void InitializeForMovement(Vector3 endPos)
        {
            // Clearing both flags means triggers are ignored while the carrot moves and overlaps
            // are counted only from the next landing.
            _isInEndPosition = false;
            _startTime = Time.time;
            _startPos = transform.position;
            _endPos = endPos;
            _collided = false;
        }

        public bool Move(StateMachineData data)
        {
            // The fraction of Duration elapsed, passed to MoveInArc; the step completes once
            // Duration has passed.
            var distCovered = (Time.time - _startTime) / Duration;

            if ((Time.time - _startTime) >= Duration)
            {
                return true;
            }

            transform.position = TransformHelpers.MoveInArc(_startPos, _endPos, distCovered);
            return false;
        }

        public bool AttachToPlatformAndChangeLayers(StateMachineData data)
        {
            // Parents the carrot to the upcoming layer and makes it a trigger tagged Carrots.
            var target = _levelManager.GetNextLayer();
            GameObjectHelpers.AddParent(gameObject, target);
            gameObject.layer = LayerMask.NameToLayer("Items");
            gameObject.tag = "Carrots";
            GetComponent<Collider2D>().isTrigger = true;
            return true;
        }

        public bool PrepareForCollision(StateMachineData data)
        {
            _isInEndPosition = true;
            _endPos = transform.position += new Vector3(0, 0.0000001f);
            return true;
        }

        /// <summary>
        /// On an overlap, Duration stays at 0.2 for all later hops, and the new target is 1.5
        /// sprite heights above the current end point.
        /// </summary>
        public bool Collision()
        {
            if (_collided)
            {
                Duration = 0.2f;

                InitializeForMovement(_endPos + new Vector3(0, _spriteSizeHeight));

                return true;
            }
            return false;
        }

        public bool OutOfScreen()
        {
            return false;
        }

        void OnTriggerStay2D(Collider2D other)
        {
            if(!_isInEndPosition)
                return;
            
            if (other.tag == "Carrots" || other.tag == "Enemies" || other.tag == "Rides")
            {
                _collided = true;
            }
        }
    }
}
