/*
 * Holds the per-run game state for the play screen, along with the rules that change it. Carrots,
 * Distance and CurrentRide raise change notifications through Set, and views such as the HUD bind
 * to them. StartGame prepares each run: it resets counters, reseeds Unity's random generator,
 * builds a fresh RidePicker and places the activation distances for special carrots. While
 * playing, CarrotCaught, RideCaught and GameEnded update the state. RidePicker orders the rides
 * that pickups hand out during one run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts.ViewModels
{
	public class GameViewModel : GameViewModelBase
	{
		private readonly GameNavigationService _navService;
		private readonly InputManager _inputManager;
		private readonly PlayerController _playerController;
		private readonly RewardController _rewardController;
		private readonly MissionController _missionController;
		private readonly MetricController _metricController;
		private readonly MetricController _metricsController;
		private readonly AchievementsController _achievementsController;

		#region properties

		private int _carrots;

		public const string CarrotsPropertyName = "Carrots";

		public int Carrots
		{
			get { return _carrots; }

			set
			{
				Set(ref _carrots, value, CarrotsPropertyName);
			}
		}

		private float _distance;

		public const string DistancePropertyName = "Distance";

		public float Distance
		{
			get { return _distance; }

			set
			{
				Set(ref _distance, value, DistancePropertyName);

				Log.Instance.ReportDistance(value);
			}
		}

		private PlayerRideType _rideType;

		public const string CurrentRidePropertyName = "CurrentRide";

		public PlayerRideType CurrentRide
		{
			get { return _rideType; }

			set
			{
				// Checked before Set so that the ride being lost is still in _rideType.
				if (_rideType != PlayerRideType.Regular && value == PlayerRideType.Regular)
				{
					Log.Instance.RideLost(_rideType);
				}

				Set(ref _rideType, value, CurrentRidePropertyName);
			}
		}

		public BunnyType BunnyType { get; set; }

		public int CarrotMultiplier { get; set; }

		public int RottenCarrotActivationDistance { get; set; }

		public int CarrotBasketActivationDistance { get; set; }

		public int RainbowCarrotDistance { get; set; }

		public int DailyMissionDistance { get; set; }

		public bool CaughtRewardCarrot { get; set; }

		#endregion

		public GameViewModel(GameNavigationService navService, InputManager inputManager, PlayerController playerController, RewardController rewardController, MissionController missionController, MetricController metricController, MetricController metricsController, AchievementsController achievementsController)
		{
			_navService = navService;
			_inputManager = inputManager;
			_playerController = playerController;
			_rewardController = rewardController;
			_missionController = missionController;
			_metricController = metricController;
			_metricsController = metricsController;
			_achievementsController = achievementsController;
		}

		public void StartGame()
		{
			_lastRide = PlayerRideType.Regular;

			Carrots = 0;
			Distance = 0;

			Time.timeScale = 1;

			_deathsInRun = 0;
			CurrentRide = PlayerRideType.Regular;

			RottenCarrotActivationDistance = CarrotBasketActivationDistance = RainbowCarrotDistance = -1;
			CaughtRewardCarrot = false;

			// Seeding from a hash of the current time's round-trip string makes each run's random
			// choices differ.
			UnityEngine.Random.InitState(DateTime.Now.ToString("O").GetHashCode());

			_ridePicker = new RidePicker(_metricsController, _missionController, _playerController);

			CarrotMultiplier = _playerController.Player.CarrotMultiplier;

			// Holding a double-carrots consumable doubles the multiplier and reports its use; the
			// player's own double-carrots flag doubles it again, so a base of 1 can reach 4.
			if (_playerController.Player.Consumables.Get(PlayerConsumableType.DoubleCarrots) > 0)
			{
				CarrotMultiplier *= 2;
				ReportConsumable(PlayerConsumableType.DoubleCarrots, _playerController);
			}

			if (_playerController.Player.DoubleCarrots)
			{
				CarrotMultiplier *= 2;
			}

			// With no recorded max distance, the method stops here, leaving the activation
			// distances at -1 and DailyMissionDistance as it was.
			if (Math.Abs(_playerController.Player.MaxDistance) < 0.1)
			{
				return;
			}

			const float defaultAverage = 100;
			float distanceAverage = defaultAverage;
			if (_metricController.GlobalMetrics.Runs != 0)
			{
				distanceAverage = _metricController.GlobalMetrics.TotalDistance / (float)_metricController.GlobalMetrics.Runs;
			}

			// With an average of 200, the rainbow carrot lands between 20 and 140.
			RainbowCarrotDistance = (int)(UnityEngine.Random.Range(0.1f, 0.7f) * distanceAverage);
			var distance = (int)(UnityEngine.Random.Range(0.1f, 1f) * distanceAverage);

			// The NPC base distance is 10% to 100% of the average, but never below 50.
			distance = Mathf.Max(distance, 50);

			int npc1, npc2;
			SetDistance(out npc1, out npc2, distance);

			RottenCarrotActivationDistance = npc1;
			CarrotBasketActivationDistance = npc2;

			if (!_playerController.Player.FinishedDailyMission())
			{
				// Placed at 50% to 90% of the rainbow carrot's distance, and only while the daily
				// mission is unfinished.
				DailyMissionDistance = (int)(RainbowCarrotDistance * UnityEngine.Random.Range(0.5f, 0.9f));
			}
		}

		public void SetDistance(out int npc1, out int npc2, int distance)
		{
			// A coin flip picks which NPC gets the full distance; the other gets it divided by 1.3
			// to 2. With distance 100 and multiplier 1.5, the pair is 100 and 66 in either order.
			var multiplier = UnityEngine.Random.Range(1.3f, 2f);
			npc1 = (int)(RandomHelpers.Get5050() ? distance : distance / multiplier);
			npc2 = (int)(npc1 == distance ? distance / multiplier : distance);
		}

		public void CarrotCaught(CarrotView carrot)
		{
			var carrotType = carrot.CarrotType;

			// If we pick a carrot that damages us then use a different formula to reduce carrots.
			if (carrotType == CarrotType.Rotten)
			{
				// Rotten carrots keep 50% of the carrots plus 10% per wallet gyzmo level; at level
				// 2, 100 carrots become 70. The carrot multiplier is not applied.
				Carrots = (int)(Carrots * (0.5f + 0.1f * _playerController.Player.Gyzmos.Get(PlayerGyzmoType.CarrotWallet)));
				Log.Instance.CaughtNpcBuff(NpcBuff.RottenCarrot);

				return;
			}

			// The carrot type's enum value is its base carrot count.
			var caughtCarrots = (int)carrotType;

			if (carrotType == CarrotType.Rainbow)
			{
				// Rainbow carrots are further multiplied by the reward boost gyzmo level, read
				// with 1 as the second argument.
				caughtCarrots *= _playerController.Player.Gyzmos.Get(PlayerGyzmoType.RewardCarrotBoost,1);
				CaughtRewardCarrot = true;

				Log.Instance.CaughtNpcBuff(NpcBuff.RainbowCarrot);
			}

			caughtCarrots *= CarrotMultiplier;

			Carrots += caughtCarrots;

			if (carrotType == CarrotType.Mission)
			{
				_playerController.Player.CaughtDailyLetter();
			}

			Log.Instance.CarrotsCaught(caughtCarrots);
		}

		private RidePicker _ridePicker;
		private PlayerRideType _lastRide;

		public void ActivateRide(PlayerRideType ride)
		{
			CurrentRide = ride;

			Log.Instance.RideCaught(ride);
		}

		public void RideCaught(GameObject obj)
		{
			ActivateRide(_ridePicker.GetRide());
		}

		private int _deathsInRun;

		public void GameEnded(bool skipRevive = false)
		{
			_deathsInRun++;

			// The first two deaths of a run offer a revive unless skipRevive is set. A third
			// death, or any skipped revive, ends the run and deactivates missions and game
			// achievements.
			if (!skipRevive && _deathsInRun <= 2)
			{
				_navService.OpenReviveMenu();
			}
			else
			{
				_navService.OpenGameOver();

				Log.Instance.GameEnd(false);

				_missionController.DeactivateMissions(false);
				_achievementsController.DeactivateGameAchievements();
			}

			// Runs in both branches, so any active ride is logged as lost.
			CurrentRide = PlayerRideType.Regular;
		}

		public void ResumeGame()
		{
			_navService.ClosePause();
			Time.timeScale = 1;
			_inputManager.EnableGameInput();
		}

		public void PauseGame()
		{
			// Input is turned off before time freezes; ResumeGame restores time before re-enabling
			// input.
			_inputManager.DisableGameInput();
			Time.timeScale = 0;
			_navService.OpenPause();
		}

		public void OpenReward()
		{
			// The reward value is the reward boost gyzmo level plus 2, capped at 8; level 3 gives
			// 5.
			var value = _playerController.Player.Gyzmos.Get(PlayerGyzmoType.RewardCarrotBoost) + 2;
			value = Math.Min(value, 8);

			_rewardController.ReportReward((RewardValue)value);
			_navService.OpenRewards();
		}

		public void OpenMissionRewards()
		{
			_navService.OpenRewards();
		}
	}

	/// <summary>
	/// Builds a queue of rides for one run, then picks randomly from the usage-ordered list once
	/// the queue is used up.
	/// </summary>
	public class RidePicker
	{
		private readonly List<PlayerRideType> _runRides;
		private int _currRide = 0;

		public RidePicker(MetricController metricsController, MissionController missionController, PlayerController playerController)
		{
			_runRides = new List<PlayerRideType>();

			// Any exception during generation is swallowed, leaving whatever was queued before it;
			// GetRide handles both an empty queue and a null usage list.
			try
			{
				GenerateRidePicups(metricsController, missionController, playerController);
			}
			catch (Exception)
			{ }
		}

		private void GenerateRidePicups(MetricController metricsController, MissionController missionController, PlayerController playerController)
		{
			var available = playerController.GetAvailableRides();

			//order available rides by usage, least used first, breaking ties randomly
			_ridesByUsage = available.OrderBy(r => metricsController.GlobalMetrics.Rides.Get(r))
				.ThenBy(r => UnityEngine.Random.Range(0, 100))
				.ToList();

			//add rides for the missions
			foreach (var mission in missionController.CurrentMissions)
			{
				// Rides whose name appears in a current mission's Id are queued first so they come
				// up early; they appear again in the usage-ordered list appended below.
				foreach (var ride in _ridesByUsage)
				{
					if (mission.Id.Contains(ride.ToString()))
					{
						_runRides.Add(ride);
					}
				}
			}

			_runRides.AddRange(_ridesByUsage);
		}

		private List<PlayerRideType> _ridesByUsage;

		public PlayerRideType GetRide()
		{
			if (_currRide < _runRides.Count)
			{
				return _runRides[_currRide++];
			}

			if (_ridesByUsage == null || _ridesByUsage.Count == 0)
			{
				// Fallback when no rides were available or generation failed before the usage list
				// was set.
				return PlayerRideType.GravityUp;
			}

			return _ridesByUsage.Random();
		}
	}
}
