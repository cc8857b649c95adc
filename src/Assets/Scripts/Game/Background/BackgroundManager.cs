/*
 * Runs the child background controllers one after another as the player climbs, and reports total
 * height and a 1-based level number to LevelViewModel. FixedUpdate watches the current background.
 * When it stops being active, its Distance is banked and the next index becomes current. While a
 * next background exists, it is started in one of two ways: synced right after the current one's
 * last layer, or moving at a speed that grows as the current one nears its end.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;
using Assets.IOToolkit.Game.Background.Parallax;

namespace Assets.Scripts.Game.Background
{
	public class BackgroundManager : IoView<LevelViewModel>
	{
		public float BackgroundSpeed = 1;
		/// <summary>
		/// Start divides BackgroundSpeed by this to get the slowest speed of the waiting
		/// background: 1 / 10 = 0.1.
		/// </summary>
		public float InactiveBackgroundInitialSpeedFactor = 10;
		public GameVerticalParallaxPhyBackgroundController ActiveBackground;
		public float CurrentHeight;

		private GameVerticalParallaxPhyBackgroundController[] _controllers;
		private float _minBackgroundSpeed;
		private int _currBackgroundIdx;
		private int _nextBgIdx;
		private float _otherBgsDistance;

		protected override void Awake()
		{
			base.Awake();
			DataContext.CurrentLevel = _currBackgroundIdx + 1;
		}

		private void Start()
		{
			_minBackgroundSpeed = BackgroundSpeed / InactiveBackgroundInitialSpeedFactor;
			EnsureControllers();
		}

		/// <summary>
		/// Lazy, so StartGame works even if it runs before Start; inactive children are included.
		/// </summary>
		private void EnsureControllers()
		{
			if (_controllers != null)
				return;

			_controllers = GetComponentsInChildren<GameVerticalParallaxPhyBackgroundController>(true);
		}

		public void StartGame(PlayerBehaviour player)
		{
			EnsureControllers();
			var body = player.GetComponent<Rigidbody2D>();
			foreach (var c in _controllers)
			{
				c.Player = player;
				c.Body = body;
				c.RelativeSpeed = 0;
			}
			_currBackgroundIdx = 0;
			SetupCurrentBackground(_currBackgroundIdx);
			UpdateActiveBackground();
		}

		void FixedUpdate()
		{
			var currBackground = _controllers[_currBackgroundIdx];
			CurrentHeight = _otherBgsDistance + currBackground.Distance;
			if (!currBackground.IsActive)
			{
				_otherBgsDistance += currBackground.Distance;

				_currBackgroundIdx++;
				SetupCurrentBackground(_currBackgroundIdx);
				DataContext.CurrentLevel = _currBackgroundIdx + 1;
				UpdateActiveBackground();
			}

			// -1 means the current background is the last one.
			if (_nextBgIdx == -1)
				return;

			// A synced background waits for the current one's last layer, then is placed just
			// after it and moves at full speed.
			if (_controllers[_nextBgIdx].SyncWithPrevious)
			{
				if (_controllers[_currBackgroundIdx].IsLastLayerOnScreen())
				{
					var nextC = _controllers[_nextBgIdx];
					var lastLayerOnLastBg = _controllers[_currBackgroundIdx].GetCurrentLayerOnScreen();
					nextC.Sync(lastLayerOnLastBg.gameObject.transform.position, lastLayerOnLastBg.Size);
					nextC.CanMove = true;
					nextC.RelativeSpeed = BackgroundSpeed;
				}
				return;
			}

			if (!_controllers[_nextBgIdx].CanMove && _controllers[_currBackgroundIdx].IsLastLayerOnScreen())
				_controllers[_nextBgIdx].CanMove = true;

			// Example: CurrLayer 6, LayersOnScreen 3 and ScenarioMaxLayers 10 give t = 0.4, so
			// with the defaults the speed is 0.1 + 0.4 * 0.9 = 0.46.
			var speed = Mathf.Lerp(_minBackgroundSpeed, BackgroundSpeed, (currBackground.CurrLayer - currBackground.LayersOnScreen + 1) / (float)currBackground.ScenarioMaxLayers);
			_controllers[_nextBgIdx].RelativeSpeed = speed;
		}

		private void SetupCurrentBackground(int idx)
		{
			var currentBg = _controllers[idx];
			currentBg.RelativeSpeed = BackgroundSpeed;
			currentBg.Distance = 0;

			_nextBgIdx = idx + 1;
			if (_nextBgIdx >= _controllers.Length)
				_nextBgIdx = -1;
		}

		private void UpdateActiveBackground()
		{
			ActiveBackground = _controllers[_currBackgroundIdx];
		}
	}
}
