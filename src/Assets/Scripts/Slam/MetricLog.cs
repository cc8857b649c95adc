/*
 * Implements ILog by forwarding gameplay reports into one GameMetrics instance, which in turn
 * raises the events the missions listen to. Distance is reset at GameStart, overwritten on each
 * ReportDistance and added to the totals at GameEnd. Carrots accumulate both in Carrots and in
 * TotalCarrots. Daily, hourly, reward, skipped-mission and achievement reports are accepted and do
 * nothing.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Views.Components;
using Newtonsoft.Json;

namespace Assets.Scripts.Slam
{
    public class MetricLog : ILog
    {
        private readonly GameMetrics _metrics;

        public MetricLog(GameMetrics metrics)
        {
            _metrics = metrics;
        }

        public void GameStart()
        {
            _metrics.Distance = 0;
        }

        /// <summary>
        /// A quit run is not counted: no games, runs, distance total or GameEnded event. Distance
        /// is truncated before it is added, so 152.9 adds 152.
        /// </summary>
        public void GameEnd(bool playerQuit = false)
        {
            if (!playerQuit)
            {
                _metrics.GamesPlayed++;
                _metrics.Runs++;
                _metrics.TotalDistance += (int)_metrics.Distance;
                _metrics.OnGameEnded();
            }
        }

        public void ReportDistance(float value)
        {
            _metrics.Distance = value;
        }

        public void CarrotsCaught(int carrots)
        {
            // GameStart resets only Distance, not Carrots.
            _metrics.Carrots += carrots;
            _metrics.TotalCarrots += carrots;
        }

        public void RideCaught(PlayerRideType ride)
        {
            _metrics.OnRideCaught(ride);
        }

        public void ConsumableUsed(PlayerConsumableType consumable)
        {
            _metrics.OnConsumableUsed(consumable);
        }

        public void PlayerRevived()
        {
            _metrics.OnPlayerRevived();
        }

        public void CaughtNpcBuff(NpcBuff buffType)
        {
            _metrics.OnNpcBuffCaught(buffType);
        }

        public void MissionComplete(IGameMilestone mission)
        {
            // Adds the unique id without checking for an existing entry.
            _metrics.MissionsCompleted.Add(mission.GetUniqueId());
        }

        public void ReportStorePurchase(GameUnlockableItem prod)
        {
            _metrics.ReportProductPurchased(prod);
        }

        public void ReportDailyReward(int openingsInARow)
        {
        }

        public void ReportHourlyReward(double timeToUnlock)
        {
        }

        public void ReportReward(Reward reward)
        {
        }


        public void SkippedMission(IGameMilestone mission)
        {
        }

        public void EnemyHit(EnemyType enemyType, bool died)
        {
            // The died flag is not used. Every hit goes to AddAndIncrementObservable under its
            // enemy type.
            _metrics.EnemyHits.AddAndIncrementObservable(enemyType);
        }

        public void TouchedBottom()
        {
            _metrics.ReportBottomTouched();
        }

        public void ReportAchievement(IGameMilestone ach)
        {
        }

        public void RideLost(PlayerRideType ride)
        {
            _metrics.OnRideLost(ride);
        }
    }
}
