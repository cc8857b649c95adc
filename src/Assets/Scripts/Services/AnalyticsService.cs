/*
 * Turns game events into Unity Analytics custom events, each an event name plus a small dictionary
 * of parameters. Single-value events go through Send, which wraps one key-value pair. Events with
 * several parameters build their dictionary inline. The result of every CustomEvent call is
 * discarded, so a failed send goes unnoticed.
 */
using System.Collections.Generic;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Views.Components;
using UnityEngine.Analytics;

namespace Assets.Scripts.Services
{
    public class AnalyticsService
    {
        public void Start(int openings)
        {
            Send("AppOpened", "Openings", openings);
        }

        public void End()
        {
            // AppClosed carries an empty parameter dictionary.
            Analytics.CustomEvent("AppClosed", new Dictionary<string, object>());
        }

        public void ReportEndGame(GameMetrics metrics, bool playerQuit)
        {
            // Reports the run's distance, carrots and whether the run ended by the player
            // quitting.
            Analytics.CustomEvent("GameEnd", new Dictionary<string, object>
            {
                { "Distance", metrics.Distance },
                { "Carrots", metrics.Carrots },
                { "Quit", playerQuit }
            });
        }

        public void ReportStorePurchase(GameUnlockableItem item)
        {
            Analytics.CustomEvent("StorePurchase", new Dictionary<string, object> { { "Item", item.Id }, { "Level", item.CurrLevel } });
        }

        public void ReportDailyReward(int openingsInARow)
        {
            Send("DailyReward", "Day", openingsInARow);
        }

        public void ReportReward(Reward reward)
        {
            Analytics.CustomEvent("Reward", new Dictionary<string, object>
            {
                { "Type", reward.RewardType },
                { "Id", reward.Id },
                { "Value", reward.Value }
            });
        }

        public void SkippedMission(IGameMilestone mission)
        {
            // Missions and achievements are both identified by GetUniqueId.
            Send("MissionSkipped", "Mission", mission.GetUniqueId());
        }

        public void EnemyHit(EnemyType enemyType, bool died)
        {
            Analytics.CustomEvent("EnemyHit", new Dictionary<string, object> { { "Enemy", enemyType }, { "Died", died } });
        }

        public void ReportAchievement(IGameMilestone achievement)
        {
            Send("Achievement", "Achievement", achievement.GetUniqueId());
        }

        public void ReportAd(string name)
        {
            Send("HouseAd", "Ad", name);
        }

        public void ReportAdClick(string name)
        {
            Send("HouseAdClick", "Ad", name);
        }

        public void ReportHourlyReward(bool watchedAd)
        {
            // The watchedAd flag is sent as a boolean value.
            Send("HourlyReward", "WatchedAd", watchedAd);
        }

        public void ReportRevive(bool usedConsumable)
        {
            // The flag becomes the text Consumable or Ad, so the parameter names the revive
            // source.
            Send("Revive", "With", usedConsumable ? "Consumable" : "Ad");
        }

        public void SendError(string error)
        {
            Send("Error", "Error", error);
        }

        /// <summary>
        /// Each call allocates a one-entry dictionary; Send("Error", "Error", msg) sends event
        /// Error with {Error: msg}.
        /// </summary>
        private static void Send(string eventName, string key, object value)
        {
            Analytics.CustomEvent(eventName, new Dictionary<string, object> { { key, value } });
        }
    }
}
