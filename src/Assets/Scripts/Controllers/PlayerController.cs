/*
 * Loads the player record from storage, or makes a new one if storage returns null, and applies
 * game changes to it. These cover unlock levels per store item type, carrot totals, best distance,
 * consumable use and the reset for carrotige. Load must run before anything reads Player. Most
 * changes save at once, and each Save reports the span from Load to now to the play manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Storage;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers
{
    public class PlayerController
    {
        private readonly PlayerStorage _storage;
        private readonly BackgroundNotificationController _controller;
        /// <summary>
        /// Set once in Load, so every Save reports the time since the record was loaded, not since
        /// the previous save.
        /// </summary>
        private DateTime _startTime;

        public PlayerController(PlayerStorage storage)
        {
            _storage = storage;
        }

        public PlayerInformation Player { get; set; }

        public void Load()
        {
            _startTime = DateTime.Now;

            // A null result from storage yields a fresh PlayerInformation with its default values.
            Player = _storage.Load() ?? new PlayerInformation();
        }

        public void Save()
        {
            // Reports the session before writing, so the report is included in the saved record.
            Player.PlayManager.ReportGame(_startTime, DateTime.Now);
            _storage.Save(Player);
        }

        public void UpdateMaxDistance(float distance)
        {
            // Keeps the larger of the stored and new distance, but saves even when the value is
            // unchanged.
            Player.MaxDistance = Mathf.Max(Player.MaxDistance, distance);
            Save();
        }

        /// <summary>
        /// The string id is converted to the enum for the given item type before lookup; types
        /// outside the four listed report level 0.
        /// </summary>
        public int GetUnloackableLevel(string id, StoreItemType type)
        {
            int currectLevel = 0;
            switch (type)
            {
                case StoreItemType.Ride:
                    return Player.UnlockedRides.Get(id.ToEnum<PlayerRideType>());

                case StoreItemType.Consumable:
                    return Player.Consumables.Get(id.ToEnum<PlayerConsumableType>());

                case StoreItemType.Skin:
                    return Player.Skins.Get(id.ToEnum<PlayerSkinType>());

                case StoreItemType.Gyzmo:
                    return Player.Gyzmos.Get(id.ToEnum<PlayerGyzmoType>());

                default:
                    return currectLevel;
            }
        }

        /// <summary>
        /// Raises the level of the item named by id in the collection for its type; other types
        /// change nothing but still trigger a save.
        /// </summary>
        public void UnlockNextLevel(string id, StoreItemType type)
        {
            switch (type)
            {
                case StoreItemType.Ride:
                    Player.UnlockedRides.AddAndIncrement(id.ToEnum<PlayerRideType>());
                    break;

                case StoreItemType.Consumable:
                    Player.Consumables.AddAndIncrement(id.ToEnum<PlayerConsumableType>());
                    break;

                case StoreItemType.Skin:
                    Player.Skins.AddAndIncrement(id.ToEnum<PlayerSkinType>());
                    break;

                case StoreItemType.Gyzmo:
                    Player.Gyzmos.AddAndIncrement(id.ToEnum<PlayerGyzmoType>());
                    break;
            }

            Save();
        }

        public ICollection<PlayerRideType> GetAvailableRides()
        {
            return Player.UnlockedRides.Keys.ToList();
        }

        public void UpdateCarrots(int carrots)
        {
            Player.Carrots += carrots;
            Save();
        }

        /// <summary>
        /// Lowers the stored count and raises ConsumableUsed, but does not save.
        /// </summary>
        public void ConsumableActivated(PlayerConsumableType consumable)
        {
            Player.Consumables[consumable]--;
            OnConsumableUsed(consumable);
        }

        public bool HasRidesUnlocked { get { return Player.UnlockedRides.Count != 0; } }

        public event Action<PlayerConsumableType> ConsumableUsed;

        protected virtual void OnConsumableUsed(PlayerConsumableType consumable)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if
            // handlers change in between.
            var handler = ConsumableUsed;
            if (handler != null) handler(consumable);
        }

        /// <summary>
        /// Resets currency, best distance and every owned item collection, and raises the
        /// multiplier that GetMissionSkipCost scales prices by. It does not save; missions are
        /// reset separately by MissionController.ClearForCarrotige.
        /// </summary>
        public void ClearForCarrotige()
        {
            Player.Carrots = 0;
            Player.MaxDistance = 0;

            Player.Consumables.Clear();
            Player.Gyzmos.Clear();
            Player.UnlockedRides.Clear();
            Player.Sales.Clear();
            Player.Skins.Clear();

            Player.CarrotMultiplier++;
            Player.CurrentSkin = PlayerSkinType.Default;
            Player.CanUseCarrotige = false;
        }
    }
}
