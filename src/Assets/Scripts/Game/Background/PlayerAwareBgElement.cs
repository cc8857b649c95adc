/*
 * Background object that appears at a given distance and scrolls against the player's vertical
 * velocity. It hides itself once it drops far enough below the camera.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Game.Background
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class PlayerAwareBgElement : IoView<GameViewModel>
	{
		public PlayerBehaviour Player;
		public float RelativeSpeed = 1;

		private Rigidbody2D _playerRigidBody;
		private Rigidbody2D _rigidBody;
		private Transform _transform;

		private float _deactivateY;

		protected override void Start()
		{
			base.Start();
			_rigidBody = gameObject.GetComponent<Rigidbody2D>();
			_transform = transform;
			// orthographicSize is half the view height, so this is one full view height below the
			// origin.
			_deactivateY = -Camera.main.orthographicSize * 2;
			gameObject.SetActive(false);
		}

		public virtual void Activate(PlayerBehaviour p, float targetPosition)
		{
			Player = p;
			_playerRigidBody = Player.GetComponent<Rigidbody2D>();
			// Places the object at the target minus the distance travelled. Early in the run it is
			// also shifted down by half a view height: target 100, distance 2, size 5 gives 93.
			var y = targetPosition - DataContext.Distance;
			if (DataContext.Distance < Camera.main.orthographicSize)
				y -= Camera.main.orthographicSize;
			gameObject.transform.position = new Vector3(0, y);
			gameObject.SetActive(true);
		}

		void Update()
		{
			if (Player == null)
				return;
			if (Player.IsMoving)
				_rigidBody.velocity = -new Vector2(0, _playerRigidBody.velocity.y);
			else
				_rigidBody.velocity = Vector2.zero;

			if (_transform.position.y < _deactivateY)
			{
				Player = null;
				gameObject.SetActive(false);
			}
		}
	}
}
