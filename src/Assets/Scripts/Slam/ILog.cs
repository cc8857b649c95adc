/*
 * Receives gameplay and meta events: run start and end, distance, carrots, rides, consumables,
 * revives, missions, achievements, store purchases and rewards. GameEnd's playerQuit defaults to
 * false, so a plain call reports a run that was not quit.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Views.Components;

namespace Assets.Scripts.Slam
{
    public interface ILog
    {
        void GameStart();
        void GameEnd(bool playerQuit = false);
        void ReportDistance(float value);
        void CarrotsCaught(int carrots);
        void RideCaught(PlayerRideType ride);
        void ConsumableUsed(PlayerConsumableType consumable);
        void PlayerRevived();
        void CaughtNpcBuff(NpcBuff buffType);
        void MissionComplete(IGameMilestone mission);
        void ReportStorePurchase(GameUnlockableItem prod);
        void ReportDailyReward(int openingsInARow);
        void ReportHourlyReward(double timeToUnlock);
        void ReportReward(Reward reward);
        void SkippedMission(IGameMilestone mission);
        void EnemyHit(EnemyType enemyType, bool died);
        void TouchedBottom();
        void ReportAchievement(IGameMilestone ach);
        void RideLost(PlayerRideType ride);
    }
}
