/*
 * Records gameplay and store events into two metric logs: a global one loaded from storage and a
 * per-run one rebuilt at each game start. Some events also go to the analytics service, and game
 * end sends totals to game services. Load must run before any event, since it creates the global
 * log. GameStart must run before run events such as distance or carrots, since it creates the run
 * log. Every event is wrapped in Safe.Call.
 */
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Storage;
using Assets.Scripts.Views.Components;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class MetricController : ILog
	{
		private readonly MetricsStorage _metricsStorage;
		private readonly PlayerController _playerController;
		private readonly AnalyticsService _analyticsService;
		private readonly IGameServices _gameServices;
		public GameMetrics GlobalMetrics { get; set; }
		public GameMetrics GameMetrics { get; set; }

		/// <summary>
		/// Built in Load over GlobalMetrics and kept across runs.
		/// </summary>
		private MetricLog _globalLog;
		/// <summary>
		/// Replaced at every GameStart, so it only ever covers the current run.
		/// </summary>
		private MetricLog _gameLog;

		public MetricController(MetricsStorage metricsStorage, PlayerController playerController, AnalyticsService analyticsService, IGameServices gameServices)
		{
            _metricsStorage = metricsStorage;
			_playerController = playerController;
			_analyticsService = analyticsService;
			_gameServices = gameServices;
            // Registers this instance as Log.Instance, so calls made through Log reach this
            // controller's ILog members.
            Log.Instance = this;
		}

		public void Load()
		{
			// With no saved metrics, counting starts from a fresh GameMetrics.
			GlobalMetrics = _metricsStorage.Load() ?? new GameMetrics();
			GlobalMetrics.PlayerInfo = _playerController.Player;

			_globalLog = new MetricLog(GlobalMetrics);

			// Counted after loading, so the value sent to analytics includes this opening. For
			// example, a stored 4 gives Start(5). It is only persisted when SaveMetrics runs.
			GlobalMetrics.Openings++;

			_analyticsService.Start(GlobalMetrics.Openings);

		}

		#region Metric Save
		public void SaveMetrics()
		{
			_metricsStorage.Save(GlobalMetrics);
		}

		/// <summary>
		/// Persists global metrics first, then closes the analytics session.
		/// </summary>
		public void Save()
		{
			SaveMetrics();
			_analyticsService.End();
		}
        #endregion

        #region Game Events

        public void GameStart()
		{
			// Reads GlobalMetrics, so Load must already have run. The run's metrics take the
			// global MilestoneData and the current player.
			GameMetrics = new GameMetrics() { MilestoneData = GlobalMetrics.MilestoneData, PlayerInfo = _playerController.Player };
			_gameLog = new MetricLog(GameMetrics);

			Safe.Call(() =>
			{
				_globalLog.GameStart();
				_gameLog.GameStart();
			});
		}

		public void GameEnd(bool playerQuit = false)
		{
			Safe.Call(() =>
			{
				_globalLog.GameEnd(playerQuit);
				_gameLog.GameEnd(playerQuit);
				_analyticsService.ReportEndGame(GameMetrics, playerQuit);

				// Runs after both logs have processed the game end. The values sent come from the
				// player's MaxDistance and the global totals.
				_gameServices.ReportRecord(_playerController.Player.MaxDistance);
				_gameServices.ReportTotalDistance(GlobalMetrics.TotalDistance);
				_gameServices.ReportTotalCarrots(GlobalMetrics.TotalCarrots);
				_gameServices.ReportRuns(GlobalMetrics.Runs);
			});

		}

		public void ReportDistance(float value)
		{
			Safe.Call(() =>
			{
				_globalLog.ReportDistance(value);
				_gameLog.ReportDistance(value);
			});
		}

		public void CarrotsCaught(int carrots)
		{
			Safe.Call(() =>
			{
				_globalLog.CarrotsCaught(carrots);
				_gameLog.CarrotsCaught(carrots);
			});
		}

		public void RideCaught(PlayerRideType ride)
		{
			Safe.Call(() =>
			{
				_globalLog.RideCaught(ride);
				_gameLog.RideCaught(ride);
			});

		}

		public void ConsumableUsed(PlayerConsumableType consumable)
		{
			Safe.Call(() =>
			{
				_globalLog.ConsumableUsed(consumable);
				_gameLog.ConsumableUsed(consumable);
			});
		}

		public void PlayerRevived()
		{
			Safe.Call(() =>
			{
				_globalLog.PlayerRevived();
				_gameLog.PlayerRevived();
			});
		}

		public void CaughtNpcBuff(NpcBuff buffType)
		{
			Safe.Call(() =>
			{
				_globalLog.CaughtNpcBuff(buffType);
				_gameLog.CaughtNpcBuff(buffType);
			});
		}

		public void MissionComplete(IGameMilestone mission)
		{
			Safe.Call(() =>
			{
				_globalLog.MissionComplete(mission);
				_gameLog.MissionComplete(mission);
			});
		}

		/// <summary>
		/// Only the global log and analytics are touched here, so this works before any GameStart
		/// has created the run log. The same holds for the reward and skipped-mission reports
		/// below.
		/// </summary>
		public void ReportStorePurchase(GameUnlockableItem prod)
		{
			Safe.Call(() =>
			{
				_globalLog.ReportStorePurchase(prod);
				_analyticsService.ReportStorePurchase(prod);
			});
		}

		public void ReportDailyReward(int openingsInARow)
		{
			Safe.Call(() =>
			{
				_globalLog.ReportDailyReward(openingsInARow);
				_analyticsService.ReportDailyReward(openingsInARow);
			});
		}

		public void ReportHourlyReward(double timeToUnlock)
		{
			Safe.Call(() =>
			{
				_globalLog.ReportHourlyReward(timeToUnlock);
			});
		}

		public void ReportReward(Reward reward)
		{
			Safe.Call(() =>
			{
				_globalLog.ReportReward(reward);
				_analyticsService.ReportReward(reward);
			});
		}

		public void SkippedMission(IGameMilestone mission)
		{
			Safe.Call(() =>
			{
				_globalLog.SkippedMission(mission);
				_analyticsService.SkippedMission(mission);
			});
		}

		public void EnemyHit(EnemyType enemyType, bool died)
		{
			Safe.Call(() =>
			{
				_globalLog.EnemyHit(enemyType, died);
				_gameLog.EnemyHit(enemyType, died);
				_analyticsService.EnemyHit(enemyType, died);
			});
		}

		public void TouchedBottom()
		{
			Safe.Call(() =>
			{
				_globalLog.TouchedBottom();
				_gameLog.TouchedBottom();
			});
		}

		/// <summary>
		/// Achievements go only to analytics and are not written to either log.
		/// </summary>
		public void ReportAchievement(IGameMilestone ach)
		{
			Safe.Call(() =>
			{
				_analyticsService.ReportAchievement(ach);
			});
		}

		public void RideLost(PlayerRideType ride)
		{
            Safe.Call(() =>
            {
                _globalLog.RideLost(ride);
                _gameLog.RideLost(ride);
            });
		}

        /// <summary>
        /// Resets milestone data and the games-played count while incrementing Carrotiges. Nothing
        /// is saved here; the change persists only on a later SaveMetrics.
        /// </summary>
        public void ClearForCarrotige()
        {
            GlobalMetrics.MilestoneData.Clear();
            GlobalMetrics.GamesPlayed = 0;
            GlobalMetrics.Carrotiges++;
        }
        #endregion
    }
}
