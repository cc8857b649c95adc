/*
 * Player profile state: currency, unlocked rides, consumables, skins and gyzmos, settings,
 * missions, daily letters and pending rewards. Carrots, CanUseCarrotige and CurrDailyLetter raise
 * change notifications through ObservableObject.Set, and the other properties are plain. The
 * dictionary and sales collections are created lazily on first read, so their getters do not
 * return null. The daily letter count resets itself whenever it is read after the stored
 * local-midnight deadline has passed.
 */
using System;
using Assets.IOToolkit.Slam.PlayerPlayAnalyser;
using Assets.IOToolkit.ComponentModel;
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Model
{
    public class PlayerInformation : ObservableObject
    {
        public PlayerInformation()
        {
            // Defaults: game services on, shake off, both audio channels active at full volume 1,
            // carrot multiplier 1, background notifications allowed.
            EnableGameServices = true;
            AllowShake = false;
            Sfx = new AudioVolume();
            BackgroundMusic = new AudioVolume();
            DeepLinks = new List<string>();

            Sfx.IsActive = BackgroundMusic.IsActive = true;
            Sfx.Volume = BackgroundMusic.Volume = 1f;

            // In a new instance this value is still null here, so the constructor sets the next
            // free radioactive carrot one hour ahead.
            if (NextFreeRadioactiveCarrot.HasValue == false)
            {
                ResetRadioactiveCarrot();
            }

            // The last login starts at the local time of construction.
            DailyRewardInfo = new PlayerDailyRewardInfo()
            {
                LastLogin = DateTime.Now
            };

            CarrotMultiplier = 1;
            Achievements = new List<string>();

            PlayManager = new PlayerPlayManager();

            CanSendBackgroundNotifications = true;
        }

        public float MaxDistance { get; set; }

        private Dictionary<PlayerRideType, int> _unlockedRides;
        private Dictionary<PlayerConsumableType, int> _consumables;
        private Dictionary<PlayerSkinType, int> _skins;
        private Dictionary<PlayerGyzmoType, int> _gyzmos;
        public const string CarrotsPropertyName = "Carrots";
        private int _carrots;
        public int Carrots
        {
            get { return _carrots; }
            set { Set(ref _carrots, value, CarrotsPropertyName); }
        }
        public Dictionary<PlayerRideType, int> UnlockedRides
        {
            get
            {
                // Created empty on first read if the field is null.
                return _unlockedRides ?? (_unlockedRides = new Dictionary<PlayerRideType, int>());
            }
        }
        public Dictionary<PlayerConsumableType, int> Consumables
        {
            get
            {
                return _consumables ?? (_consumables = new Dictionary<PlayerConsumableType, int>());
            }
        }
        public Dictionary<PlayerGyzmoType, int> Gyzmos
        {
            get
            {
                return _gyzmos ?? (_gyzmos = new Dictionary<PlayerGyzmoType, int>());
            }
        }
        public Dictionary<PlayerSkinType, int> Skins
        {
            get
            {
                // Lazily created with the Default skin already at level 1, so the default skin is
                // owned from the start.
                if (_skins == null)
                {
                    _skins = new Dictionary<PlayerSkinType, int>();
                    _skins.Add(PlayerSkinType.Default, 1);
                }

                return _skins;
            }
        }
        public List<string> Achievements { get; set; }
        private List<GameStoreSale> _sales;
        private bool _canUseCarrotige;
        public const string CanUseCarrotigePropertyName = "CanUseCarrotige";

        public List<GameStoreSale> Sales { get { return _sales ?? (_sales = new List<GameStoreSale>()); } }

        public PlayerSkinType CurrentSkin { get; set; }
        public int[] CurrentMissions { get; set; }
        public int NextMission { get; set; }
        public AudioVolume Sfx { get; set; }
        public AudioVolume BackgroundMusic { get; set; }
        public DateTime? NextFreeRadioactiveCarrot { get; set; }

        public void ResetRadioactiveCarrot()
        {
            // Uses local time, one hour from now.
            NextFreeRadioactiveCarrot = DateTime.Now.AddHours(1);
        }

        public PlayerDailyRewardInfo DailyRewardInfo { get; set; }
        public bool AllowShake { get; set; }

        public bool EnableGameServices { get; set; }

        public List<string> DeepLinks {get;set;}

        public bool CanUseCarrotige
        {
            get { return _canUseCarrotige; }
            set { Set(ref _canUseCarrotige, value, CanUseCarrotigePropertyName); }
        }

        public bool CanSendBackgroundNotifications { get; set; }

        public DateTime NextDailyMission { get; set; }

        private int _currDailyLetter;
        public const string CurrDailyLetterPropertyName = "CurrDailyLetter";
        public int CurrDailyLetter
        {
            get { return _currDailyLetter; }
            set { Set(ref _currDailyLetter, value, CurrDailyLetterPropertyName); }
        }

        /// <summary>
        /// True once four or more letters are caught today; because it calls GetNextDailyLetter, it
        /// may first reset the day.
        /// </summary>
        public bool FinishedDailyMission()
        {
            return GetNextDailyLetter() >= 4;
        }

        /// <summary>
        /// When the deadline has passed, the count returns to 0, the deadline moves to the next
        /// local midnight and DailyRewardTaken is cleared. NextDailyMission defaults to
        /// DateTime.MinValue, so the first call always resets; a call at 15:00 sets the deadline to
        /// 00:00 the next day.
        /// </summary>
        public int GetNextDailyLetter()
        {
            if (DateTime.Now >= NextDailyMission)
            {
                CurrDailyLetter = 0;
                NextDailyMission = DateTime.Now.AddDays(1).Date;
                DailyRewardTaken = false;
            }

            return CurrDailyLetter;
        }

        public void CaughtDailyLetter()
        {
            // Increments with no cap and no deadline check; the setter raises the change
            // notification.
            CurrDailyLetter++;
        }


        public int CarrotMultiplier { get; set; }

        public bool DoubleCarrots { get; set; }
        public bool NoAds { get; set; }

        public RewardDetails[] PendingRewards { get; set; }
        public string Language { get; set; }

        public bool Rated { get; set; }
        public bool DailyRewardTaken { get; set; }

        public PlayerPlayManager PlayManager { get; set; }

        public DateTime NextNotificationDate { get; set; }
        
    }
}
