/*
 * Holds the player's per-run and lifetime statistics and acts as the event hub that the missions
 * subscribe to. MetricLog writes into it during play. Setters that go through Set pass the
 * matching name constant, so code bound by property name (the mission bases) can react to
 * Distance, Carrots, GamesPlayed, Revives and Carrotiges. The On... and Report... methods raise
 * typed events, and for rides, consumables and NPC buffs they also keep per-kind counts in
 * dictionaries. MilestoneData is a shared bag in which each milestone keeps its saved values under
 * its own key. Members marked JsonIgnore, such as PlayerInfo, Rides and MissionsCompleted, are
 * skipped by Newtonsoft.Json serialization.
 */
using System;
using System.Collections.Generic;
using Assets.IOToolkit.ComponentModel;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Views.Components;
using Newtonsoft.Json;

namespace Assets.Scripts.Slam.Data
{
    public class GameMetrics : ObservableObject
    {
        private int _gamesPlayed;
        /// <summary>
        /// Name constants handed to Set. The mission classes also bind with the literals "Carrots"
        /// and "Distance", which must stay equal to the values here.
        /// </summary>
        public const string GamesPropertyName = "GamesPlayed";

        /// <summary>
        /// Backing field for MilestoneData. It stays null until the getter first creates it.
        /// </summary>
        private Dictionary<string, object> _data;
        private float _distance;
        public const string DistancePropertyName = "Distance";

        private int _carrots;
        public const string CarrotsPropertyName = "Carrots";

        private int _revives;
        public const string RevivesPropertyName = "Revives";

        private int _carrotiges;
        public const string CarrotigesPropertyName = "Carrotiges";

        /// <summary>
        /// Per-kind counters are created with the object, so the On... methods can update them
        /// right away. The setters can replace them wholesale.
        /// </summary>
        private Dictionary<NpcBuff, int> _npcs = new Dictionary<NpcBuff, int>();
        private Dictionary<PlayerConsumableType, int> _consumables = new Dictionary<PlayerConsumableType, int>();
        private Dictionary<PlayerRideType, int> _rides = new Dictionary<PlayerRideType, int>();
        private List<string> _missionsCompleted = new List<string>();

        public event Action<PlayerRideType> RideCaught;
        public event Action<PlayerRideType> RideLost;
        public event Action<PlayerConsumableType> ConsumableUsed;
        public event Action<GameUnlockableItem> ProductPurchased;
        public event Action BottomTouched;


        public event Action<NpcBuff> NpcBuffCaught;
        public event EventHandler GameEnded;
        public event EventHandler PlayerRevived;

        public GameMetrics()
        {
            // EnemyHits is observable. MetricLog.EnemyHit updates it through
            // AddAndIncrementObservable.
            EnemyHits = new Assets.IOToolkit.ComponentModel.ObservableDictionary<EnemyType, int>();
        }

        [JsonIgnore]
        public PlayerInformation PlayerInfo { get; set; }

        public int GamesPlayed
        {
            get { return _gamesPlayed; }
            set { Set(ref _gamesPlayed, value, GamesPropertyName); }
        }

        public Dictionary<string, object> MilestoneData
        {
            // Because the dictionary is created lazily, a null assigned through the setter becomes
            // an empty dictionary on the next read.
            get { return _data ?? (_data = new Dictionary<string, object>()); }
            set { _data = value; }
        }

        public float Distance
        {
            get { return _distance;}
            set { Set(ref _distance, value, DistancePropertyName); }
        }

        public int Carrots
        {
            get { return _carrots; }
            set { Set(ref _carrots, value, CarrotsPropertyName); }
        }

        /// <summary>
        /// These lifetime totals raise no change notice. MetricLog adds each finished, non-quit run
        /// to Runs and TotalDistance, and every carrot batch to TotalCarrots.
        /// </summary>
        public int Openings { get; set; }
        public int Runs { get; set; }
        public long TotalDistance { get; set; }
        public long TotalCarrots { get; set; }
		public Assets.IOToolkit.ComponentModel.ObservableDictionary<EnemyType, int> EnemyHits { get; set; }
        public Dictionary<NpcBuff, int> NpcsCaught { get { return _npcs; } set { _npcs = value; } }

        public Dictionary<PlayerConsumableType, int> Consumables
        {
            get { return _consumables; }
            set { _consumables = value; }
        }

        [JsonIgnore]
        public Dictionary<PlayerRideType, int> Rides
        {
            get { return _rides; }
            set { _rides = value; }
        }

        /// <summary>
        /// Subscribers run before _rides is updated. A handler that reads Rides therefore sees the
        /// count without this catch.
        /// </summary>
        public virtual void OnRideCaught(PlayerRideType ride)
        {
            var handler = RideCaught;
            if (handler != null) handler(ride);
            _rides.AddAndIncrement(ride);
        }

        [JsonIgnore]
        public List<string> MissionsCompleted
        {
            get { return _missionsCompleted; }
            set { _missionsCompleted = value; }
        }

        public int Revives
        {
            get { return _revives; }
            set { Set(ref _revives, value, RevivesPropertyName); }
        }

        public int Carrotiges
        {
            get { return _carrotiges; }
            set { Set(ref _carrotiges, value, CarrotigesPropertyName); }
        }

        public void OnGameEnded()
        {
            var handler = GameEnded;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike rides and NPC buffs, the consumable goes into _consumables before ConsumableUsed
        /// fires.
        /// </summary>
        public virtual void OnConsumableUsed(PlayerConsumableType consumable)
        {
            _consumables.AddAndIncrement(consumable);
            var handler = ConsumableUsed;
            if (handler != null) handler(consumable);
        }

        public virtual void OnPlayerRevived()
        {
            // The increment goes through the property setter, so the Revives change passes through
            // Set before PlayerRevived is raised.
            Revives++;
            var handler = PlayerRevived;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public virtual void OnNpcBuffCaught(NpcBuff buff)
        {
            var handler = NpcBuffCaught;
            if (handler != null) handler(buff);
            _npcs.AddAndIncrement(buff);
        }

        /// <summary>
        /// Only raises RideLost. No counter is kept for lost rides.
        /// </summary>
        public virtual void OnRideLost(PlayerRideType ride)
        {
            var handler = RideLost;
            if (handler != null) handler(ride);
        }

        /// <summary>
        /// Public wrapper around the protected virtual OnProductPurchased, which a subclass may
        /// override.
        /// </summary>
        public void ReportProductPurchased(GameUnlockableItem prod)
        {
            OnProductPurchased(prod);
        }

        protected virtual void OnProductPurchased(GameUnlockableItem product)
        {
            var handler = ProductPurchased;
            if (handler != null) handler(product);
        }

        public void ReportBottomTouched()
        {
            OnBottomTouched();
        }

        protected virtual void OnBottomTouched()
        {
            var handler = BottomTouched;
            if (handler != null) handler();
        }
    }
}
