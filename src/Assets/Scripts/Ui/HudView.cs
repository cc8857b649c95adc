/*
 * In-game HUD that shows distance and carrots every frame, along with a bar for the remaining time
 * of a special ride, and switches the ride icon when the view model's current ride changes. Start
 * publishes the static Instance, binds to ride changes, swaps in the skin's animator and hides the
 * screenshot object. OnDestroy clears Instance.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Player.Modes;
using Assets.Scripts.Helpers;
using Assets.Scripts.ViewModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui
{
	public class HudView : IoView<GameViewModel>
	{
		public static HudView Instance;

		private const float CanvasWidth = 800;

		public TextMeshProUGUI HeightText;
		public TextMeshProUGUI CarrotsText;

		public GameController GameController;

		public GameObject ScreenshotGo;

		public Animator Animator;
		public RectTransform RideTime;

		public Image RideImage;

		private GameObject _rideInfoParent;

		private IPlayerRide _currRide;

		protected override void Start()
		{
			Instance = this;

			base.Start();

			_rideInfoParent = RideImage.transform.parent.gameObject;
			_rideInfoParent.SetActive(false);
			// The binding reacts to the view model's property change but reads the ride object
			// from the game controller's player, which supplies the duration for the bar.
			Binder.Bind<GameViewModel>(DataContext, "CurrentRide", _ =>
			{
				RideChanged(GameController.Player.CurrentRide);
			}, true);

			var skin = GetService<PlayerController>().Player.CurrentSkin;

			if (skin != Model.PlayerSkinType.None)
			{
				Animator.runtimeAnimatorController = ResourceInstantiator.GetSkinAnimator(skin);
			}

			ScreenshotGo.SetActive(false);
		}

		// Update is called once per frame
		void Update()
		{
			HeightText.text = DataContext.Distance.ToDistanceString();
			CarrotsText.text = DataContext.Carrots.ToString();

			if (_currRide != null)
			{
				// The width scales the 800-unit canvas width by the remaining fraction; 0.25 gives
				// 200.
				RideTime.sizeDelta = new Vector2(CanvasWidth * _currRide.DurationRemainingPercentage, RideTime.sizeDelta.y);
			}
		}

		public void Pause()
		{
			DataContext.PauseGame();
		}

		public void SetForScreenShot(bool active)
		{
			ScreenshotGo.SetActive(active);
		}

		public void RideChanged(IPlayerRide playerRide)
		{
			_currRide = playerRide;

			if (playerRide.RideType == Model.PlayerRideType.Regular)
			{
				// Clearing the ride stops Update from resizing the bar.
				_currRide = null;
				_rideInfoParent.SetActive(false);
				return;
			}

			_rideInfoParent.SetActive(true);

			RideImage.sprite = ResourceInstantiator.GetStoreSprite("Ride", playerRide.RideType.ToString());
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Instance = null;
		}
	}
}
