/*
 * A collectible whose carrot rises at Speed units per second while swaying sideways, and whose
 * root rigidbody cancels the player's vertical motion. Activate starts the motion by supplying the
 * player, and both Update and FixedUpdate stay idle while Player is null. When the carrot falls
 * below 2.2 camera half-heights under the origin, everything resets and Player is cleared.
 */
using Assets.IOToolkit.Behaviours;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Game.Npcs
{
    public class RainbowCarrot : IoView
    {
        public Rigidbody2D Rigidbody2D;
        public float Speed = 1;
        public PlayerBehaviour Player;
        public GameObject CarrotObj;
        private Vector3 _carrotStartPos;
        private Vector3 _startPos;
        public float XScale;
        private double _endPos;
        private Rigidbody2D _playerRb;

        protected override void Start()
        {
            base.Start();
            _carrotStartPos = CarrotObj.transform.localPosition;
            _startPos = transform.position;
            _endPos = -Camera.main.orthographicSize*2.2;
        }

        public void Activate(PlayerBehaviour p)
        {
            _playerRb = p.GetComponent<Rigidbody2D>();
            this.Player = p;
        }

        void Update()
        {
            if (Player == null || CarrotObj == null)
                return;

            // The x sways by sin(time) times XScale. The y offset is carried from the last frame
            // and grows by deltaTime times Speed, so it builds up over time.
            CarrotObj.transform.localPosition = _carrotStartPos + new Vector3(Mathf.Sin(Time.time) * XScale, CarrotObj.transform.localPosition.y - _carrotStartPos.y + (Time.deltaTime*Speed));

            if (CarrotObj.transform.position.y < _endPos)
            {
                Player = null;
                CarrotObj.transform.localPosition = _carrotStartPos;
                transform.position = _startPos;
                Rigidbody2D.velocity = Vector2.zero;
            }
        }

        void FixedUpdate()
        {
            if (Player == null)
                return;

            if (Player.IsMoving)
            {
                // While the player moves, the root moves opposite to the player's vertical
                // velocity.
                Rigidbody2D.velocity = -new Vector3(0, _playerRb.velocity.y);
            }
            else
            {
                Rigidbody2D.velocity = Vector2.zero;
            }
        }
    }
}
