/*
 * Keeps three active missions drawn from a fixed catalog of milestones, while the player record
 * stores which catalog positions fill the slots and a counter for the next position to hand out.
 * Load must run first: it builds the catalog, seeds the stored positions on a first run, then maps
 * them to milestone objects. ActivateMissions hooks each slot to per-game or global metrics and
 * unhooks a mission once it reports completion. DeactivateMissions records the game's results in
 * LastMissions, unhooks every slot and, unless the player quit, moves completed slots to the next
 * unused catalog entry before saving metrics.
 */
using System;
using System.Collections.Generic;
using Assets.IOToolkit.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Slam.Missions;
using Assets.Scripts.Storage;
using Assets.Scripts.Views.Components;
using Assets.IOToolkit.Helpers;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Controllers
{
    public class MissionController
    {
        /// <summary>
        /// Sizes both _missions and LastMissions; InitializePlayerMissionsIfFirstRun seeds exactly
        /// three stored positions to match.
        /// </summary>
        private const int MissionsCount = 3;
        private readonly MetricController _metricsController;
        private readonly RewardController _rewardController;
        /// <summary>
        /// Slot i holds the milestone whose catalog position is Player.CurrentMissions[i];
        /// SetupCurrentMissions and SetupNextMission keep the two in step.
        /// </summary>
        private readonly IGameMilestone[] _missions = new IGameMilestone[MissionsCount];
        /// <summary>
        /// Static so the static GetMissionSkipCost can read the player's multiplier; each new
        /// MissionController overwrites it for every caller.
        /// </summary>
        private static PlayerController _playerController;
        /// <summary>
        /// Catalog built by InstantiateMissions; positions in it are what the player record stores
        /// and counts with NextMission, so reordering entries changes which missions saved players
        /// hold.
        /// </summary>
        private IGameMilestone[] _allMissions;

        /// <summary>
        /// Base skip prices per reward tier, scaled in GetMissionSkipCost; unknown tiers are
        /// charged the gold price.
        /// </summary>
        private const int BronzeMissionSkipCost = 500;
        private const int SilverMissionSkipCost = 1000;
        private const int GoldMissionSkipCost = 2000;

        public MissionController(MetricController metricsController, RewardController rewardController, PlayerController playerController)
        {
            _metricsController = metricsController;
            _rewardController = rewardController;
            _playerController = playerController;
            // Each pair is a milestone and whether it was complete when the last game ended;
            // entries hold default pairs until DeactivateMissions first runs.
            LastMissions = new KeyValuePair<IGameMilestone, bool>[MissionsCount];
        }

        public KeyValuePair<IGameMilestone, bool>[] LastMissions { get; set; }

        public IGameMilestone[] CurrentMissions
        {
            get { return _missions; }
        }

        /// <summary>
        /// Order matters: the catalog must exist and the stored positions must be seeded before
        /// SetupCurrentMissions indexes into the catalog. Player must already be loaded by
        /// PlayerController.
        /// </summary>
        public void Load()
        {
            InstantiateMissions();
            InitializePlayerMissionsIfFirstRun();
            SetupCurrentMissions();
        }

        /// <summary>
        /// The loop runs over the stored array, so it must hold no more entries than _missions and
        /// each value must be a valid catalog position.
        /// </summary>
        private void SetupCurrentMissions()
        {
            var missions = _playerController.Player.CurrentMissions;
            for (int i = 0; i < missions.Length; i++)
            {
                _missions[i] = _allMissions[missions[i]];
            }
        }

        /// <summary>
        /// Missions of type Game read the per-game metrics and all others the global ones. The
        /// completion handler is subscribed before Attach so a completion raised during attachment
        /// is still seen.
        /// </summary>
        public void ActivateMissions()
        {
            Log.Instance.GameStart();

            for (int i = 0; i < _missions.Length; i++)
            {
                var milestone = _missions[i];
                var metric = _metricsController.GlobalMetrics;
                if (milestone.MilestoneType == GameMilestoneType.Game)
                    metric = _metricsController.GameMetrics;

                milestone.PropertyChanged += Mission_PropertyChanged;
                milestone.Attach(metric);
            }
        }

        /// <summary>
        /// Only a change to IsCompleted that leaves it true acts: the mission is logged,
        /// unsubscribed and detached from its metrics so it stops counting. It stays in its slot
        /// until DeactivateMissions or ReplaceMission moves it on.
        /// </summary>
        private void Mission_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var milestone = sender as IGameMilestone;
            if (milestone != null && e.PropertyName == "IsCompleted" && milestone.IsCompleted)
            {
                Log.Instance.MissionComplete(milestone);
                Debug.Log("Detaching " + milestone.Id);
                milestone.PropertyChanged -= Mission_PropertyChanged;
                milestone.Detach();
            }
        }

        /// <summary>
        /// playerQuit true leaves completed missions in their slots rather than replacing them. The
        /// results are recorded into LastMissions first, before any slot can be replaced.
        /// </summary>
        public void DeactivateMissions(bool playerQuit)
        {
            SetLastGameMissions();

            for (int i = 0; i < _missions.Length; i++)
            {
                Debug.LogFormat("{0}: {1}/{2} -> {3}", _missions[i].Id, _missions[i].Progress, _missions[i].Goal, _missions[i].IsCompleted);

                // Completion is read before Cleanup runs, and only this captured value decides
                // whether the slot is replaced.
                bool wasCompleted = _missions[i].IsCompleted;

                // Missions already unhooked on completion are unhooked again here, which leaves
                // them without the handler as before.
                _missions[i].PropertyChanged -= Mission_PropertyChanged;
                _missions[i].Cleanup();

                if (wasCompleted && !playerQuit)
                    SetupNextMission(i);
            }

            // Metrics are saved after slots are updated. The player record, which holds the new
            // positions, is saved separately through PlayerController.
            _metricsController.SaveMetrics();
        }

        /// <summary>
        /// Pairs each slot with its completion state at the end of the game; both arrays have
        /// MissionsCount entries.
        /// </summary>
        void SetLastGameMissions()
        {
            for (int i = 0; i < LastMissions.Length; i++)
                LastMissions[i] = new KeyValuePair<IGameMilestone, bool>(_missions[i], _missions[i].IsCompleted);
        }

        /// <summary>
        /// Takes the current NextMission and advances it, wrapping the value onto the catalog with
        /// a modulo. If the resulting position is already held by any slot, it recurses with the
        /// next counter value. With 83 entries and NextMission 83, next is 83 and index 0; if 0 is
        /// already held, the call retries with 84, giving index 1. Slot i still holds its old
        /// position during the search, so its own mission cannot be picked again.
        /// </summary>
        void SetupNextMission(int i)
        {
            var next = _playerController.Player.NextMission++;
            var index = next % _allMissions.Length;

            // The position drops below the counter only once the counter has passed the catalog
            // length, that is after the whole catalog has been handed out; from then on carrotige
            // is allowed.
            if (index < next)
                _playerController.Player.CanUseCarrotige = true;

            for (int j = 0; j < _playerController.Player.CurrentMissions.Length; j++)
            {
                if (_playerController.Player.CurrentMissions[j] == index)
                {
                    SetupNextMission(i);
                    return;
                }
            }

            // Both the live slot and the stored position change together, so a later Load rebuilds
            // the same slot.
            _missions[i] = _allMissions[index];
            _playerController.Player.CurrentMissions[i] = index;
        }

        /// <summary>
        /// The base tier price is scaled by half the player's CarrotMultiplier times 0.9, and never
        /// by less than 1. A multiplier of 2 gives 0.9, raised to 1, so Silver stays 1000. A
        /// multiplier of 3 gives about 1.35, roughly 1350 for Silver. The int cast truncates any
        /// fraction.
        /// </summary>
        public static int GetMissionSkipCost(IGameMilestone milestone)
        {
            int price;

            switch (milestone.RewardType)
            {
                case RewardValue.Bronze:
                    price = BronzeMissionSkipCost;
                    break;

                case RewardValue.Silver:
                    price = SilverMissionSkipCost;
                    break;

                case RewardValue.Gold:
                    price = GoldMissionSkipCost;
                    break;

                default:
                    price = GoldMissionSkipCost;
                    break;
            }

            // Before any MissionController has been constructed there is no player to scale by, so
            // the base price is returned.
            if (_playerController == null)
                return price;

            var factor = (double)_playerController.Player.CarrotMultiplier / 2;
            factor *= 0.9f;
            factor = Math.Max(factor, 1);

            return (int) (price * factor);
        }

        /// <summary>
        /// The milestone must be one of CurrentMissions. Its slot advances through the catalog as
        /// if it had been completed, and the new occupant is returned.
        /// </summary>
        public IGameMilestone ReplaceMission(IGameMilestone milestone)
        {
            var index = CurrentMissions.IndexOf(m => m == milestone);
            SetupNextMission(index);

            return _missions[index];
        }

        /// <summary>
        /// Clearing the stored positions makes the first-run seeding run again, so slots restart at
        /// catalog entries 0–2 with NextMission 3. The existing catalog objects are reused, not
        /// rebuilt.
        /// </summary>
        public void ClearForCarrotige()
        {
            _playerController.Player.CurrentMissions = null;
            InitializePlayerMissionsIfFirstRun();
            SetupCurrentMissions();
        }

        private void InitializePlayerMissionsIfFirstRun()
        {
            // A null array marks a player with no missions yet. The three seeded positions match
            // MissionsCount, and NextMission starts right after them.
            if (_playerController.Player.CurrentMissions == null)
            {
                _playerController.Player.CurrentMissions = new[] {0, 1, 2};
                _playerController.Player.NextMission = 3;
            }
		}

        private void InstantiateMissions()
        {
            // The trailing numbers mark each entry's catalog position, 0 through 82. Stored player
            // positions refer to this order.
            _allMissions = new IGameMilestone[] {
                        new PlayGamesMission(3, RewardValue.Bronze), //0
                        new ReachDistanceMission(50, RewardValue.Bronze), //1
                        new CatchCarrotsMission(150, GameMilestoneType.Global, RewardValue.Bronze), //2
                        new CatchRideMission (1, null, GameMilestoneType.Global, RewardValue.Bronze), //3
                        new LeapDistanceInRideMission (null, 100, RewardValue.Bronze), //4
                        new FinishGameBetweenDistance(50, 100, RewardValue.Bronze), //5
                        new ReachMountainMission (RewardValue.Silver), //6
                        new LeapDistanceInRideMission (PlayerRideType.GravityUp, 150, RewardValue.Silver), //7
                        new BeatYourHighscoreMission (RewardValue.Silver), //8
                        new LeapDistanceMission (200, RewardValue.Bronze), //9
                        new UseConsumableMission (1, null, GameMilestoneType.Game, RewardValue.Bronze), //10
                        new RevivePlayerMission (1, GameMilestoneType.Game, RewardValue.Bronze), //11
                        new TouchEnemyMissionBase (2, GameMilestoneType.Game, RewardValue.Silver), //12
                        new LeapDistanceInRideMission (PlayerRideType.Shield, 200, RewardValue.Silver), //13
                        new ReachSpaceMission (RewardValue.Gold), //14
                        new FinishGameBetweenDistance(180, 200, RewardValue.Bronze), //15
                        new CatchCarrotsMission(50, GameMilestoneType.Game, RewardValue.Bronze), //16
                        new ReachDistanceMission(200, RewardValue.Bronze), //17
                        new LeapDistanceInRideMission (PlayerRideType.Rocket, 200, RewardValue.Silver), //18
                        new CatchACarePackageMission (1, GameMilestoneType.Game, RewardValue.Bronze), //19
                        new UseConsumableMission (1, PlayerConsumableType.Boost, GameMilestoneType.Global, RewardValue.Bronze), //20
                        new CatchCarrotsMission(500, GameMilestoneType.Global, RewardValue.Silver), //21
                        new CatchRottenCarrotMission (1, GameMilestoneType.Game, RewardValue.Silver), //22
                        new CatchRideMission (5, null, GameMilestoneType.Global, RewardValue.Bronze), //23
                        new UseSkinMission (null, RewardValue.Bronze), //24
                        new LeapDistanceInRideMission (PlayerRideType.AttractCarrots, 250, RewardValue.Silver), //25
                        new TouchEnemyMissionBase (20, GameMilestoneType.Global, RewardValue.Silver), //26
                        new CatchCarrotsWithSkinMission (150, GameMilestoneType.Global, RewardValue.Bronze, PlayerSkinType.Fox), //27
                        new FinishGameBetweenDistance(300, 350, RewardValue.Silver), //28
                        new CatchRainbowCarrotMission (1, GameMilestoneType.Game, RewardValue.Silver), //29
                        new LeapDistanceMission (400, RewardValue.Bronze), //30
                        new CatchCarrotsMission (100, GameMilestoneType.Game, RewardValue.Silver), //31
                        new ReachDistanceMission(300, RewardValue.Silver), //32
                        new CatchRideMission (2, null, GameMilestoneType.Game, RewardValue.Bronze), //33
                        new LeapDistanceInRideMission (PlayerRideType.Ice, 300, RewardValue.Silver), //34
                        new CatchCarrotsWithSkinMission (200, GameMilestoneType.Global, RewardValue.Bronze, PlayerSkinType.Ninja), //35
                        new UseConsumableMission(2, null, GameMilestoneType.Game, RewardValue.Silver), //36
                        new CatchRainbowCarrotMission (3, GameMilestoneType.Global, RewardValue.Bronze), //37
                        new LeapDistanceMission (1000, RewardValue.Silver), //38
                        new RevivePlayerMission (10, GameMilestoneType.Global, RewardValue.Silver), //39
                        new FinishGameBetweenDistance(3, 4, RewardValue.Bronze), //40
                        new ReachDistanceMission (400, RewardValue.Silver), //41
                        new CatchCarrotsWithSkinMission (300, GameMilestoneType.Global, RewardValue.Bronze, PlayerSkinType.Magical), //42
                        new LeapDistanceInRideMission (null, 300, RewardValue.Bronze), //43
                        new CatchRideMission(10, null, GameMilestoneType.Global, RewardValue.Silver), //44
                        new TouchEnemyMissionBase (50, GameMilestoneType.Global, RewardValue.Gold), //45
                        new CatchACarePackageMission (3, GameMilestoneType.Global, RewardValue.Silver), //46
                        new LeapDistanceInSkinMission (300, PlayerSkinType.Rabbit, RewardValue.Bronze), //47
                        new UseConsumableMission(1, PlayerConsumableType.SuperBoost, GameMilestoneType.Global, RewardValue.Bronze), //48
                        new BeatYourHighscoreMission (RewardValue.Gold), //49
                        new CatchCarrotsWithSkinMission (400, GameMilestoneType.Global, RewardValue.Silver, PlayerSkinType.Plushie), //50
                        new LeapDistanceInRideMission (null, 500, RewardValue.Silver), //51
                        new CatchRideMission (3, null, GameMilestoneType.Game, RewardValue.Silver), //52
                        new ReachDistanceMission(600, RewardValue.Gold), //53
                        new CatchRottenCarrotMission (3, GameMilestoneType.Global, RewardValue.Silver), //54
                        new LeapDistanceMission (1500, RewardValue.Silver), //55
                        new PlayGamesMission (10, RewardValue.Bronze), //56
                        new UseConsumableMission (1, PlayerConsumableType.RandomRide, GameMilestoneType.Global, RewardValue.Bronze), //57
                        new CatchCarrotsMission(200, GameMilestoneType.Game, RewardValue.Gold), //58
                        new LeapDistanceInSkinMission (400, PlayerSkinType.Officer, RewardValue.Bronze), //59
                        new CatchRideMission (4, null, GameMilestoneType.Game, RewardValue.Gold), //60
                        new LeapDistanceMission (2000, RewardValue.Gold), //61
                        new CatchRainbowCarrotMission (5, GameMilestoneType.Global, RewardValue.Silver), //62
                        new LeapDistanceInRideMission (PlayerRideType.CarrotPower, 400, RewardValue.Gold), //63
                        new FinishGameBetweenDistance(400, 500, RewardValue.Silver), //64
                        new LeapDistanceMission (3000, RewardValue.Gold), //65
                        new CatchRottenCarrotMission (5, GameMilestoneType.Global, RewardValue.Gold), //66
                        new LeapDistanceInRideMission (PlayerRideType.DoubleJump, 500, RewardValue.Gold), //67
                        new PlayGamesMission (20, RewardValue.Silver), //68
                        new LeapDistanceInRideMission (null, 700, RewardValue.Gold), //69
                        new TouchEnemyMissionBase (20, GameMilestoneType.Game, RewardValue.Gold), //70
                        new LeapDistanceInSkinMission (500, PlayerSkinType.Witch, RewardValue.Silver), //71
                        new CatchCarrotsWithSkinMission (500, GameMilestoneType.Global, RewardValue.Silver, PlayerSkinType.Maiko), //72
                        new CatchACarePackageMission (5, GameMilestoneType.Global, RewardValue.Gold), //73
                        new LeapDistanceInSkinMission (600, PlayerSkinType.Panda, RewardValue.Silver), //74
                        new UseConsumableMission(1, PlayerConsumableType.Revive, GameMilestoneType.Global, RewardValue.Bronze), //75
                        new LeapDistanceInRideMission (PlayerRideType.GravityCenter, 600, RewardValue.Gold), //76
                        new CatchCarrotsMission(1000, GameMilestoneType.Global, RewardValue.Gold), //77
                        new LeapDistanceInSkinMission (1000, PlayerSkinType.Robo, RewardValue.Gold), //78
                        new FinishGameBetweenDistance(500, 550, RewardValue.Gold), //79
                        new LeapDistanceInRideMission (PlayerRideType.MegaBunny, 700, RewardValue.Gold), //80
                        new CatchCarrotsWithSkinMission (1000, GameMilestoneType.Global, RewardValue.Gold, PlayerSkinType.Knight), //81
                        new LeapDistanceInRideMission (null, 1000, RewardValue.Gold) //82
                    };
        }
    }
}
