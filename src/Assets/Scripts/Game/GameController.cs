/*
 * Runs one play session: it wires the spawned player into the background, level, wall and laser
 * managers, holds the game frozen at time scale zero until loading is hidden, and then turns each
 * frame's travelled distance into one-off events. Awake must run before the first Update because
 * it creates Player, which every later method reads. FixedUpdate writes DataContext.Distance.
 * Update compares that distance with the NPC trigger distances, and FixedUpdate uses it to place
 * the highscore banner and the moon. PlayerDied, GameEnd, ReadyToRestart and RestartGame move the
 * session through death, revive or teardown, with the laser's Player reference working as its
 * on/off switch.
 */
using System.Collections;
using Assets.IOToolkit.Behaviours;
using Assets.IOToolkit.Views;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.Background;
using Assets.Scripts.Game.Level;
using Assets.Scripts.Game.Npcs;
using Assets.Scripts.ViewModels;
using UnityEngine;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.Views;
using DG.Tweening;

namespace Assets.Scripts.Game
{
    public class GameController : IoView<GameViewModel>
    {
        public BackgroundManager BackgroundManager;
        public LevelManager LevelManager;
        public WallsManager WallManager;
        public Vector3 InitialBunnyPosition;
        public PlayerBehaviour Player { get; set; }
        public Laser.LaserController Laser;
        public TextureLoaderBehaviour TextureLoader;
        public HighscoreBannerController HighscoreBanner;
        public PlayerAwareBgElement Moon;
        public ClimbingNpcView RottenNpc;
        public ClimbingNpcView CarrotBasketNpc;
        public RainbowCarrot RainbowCarrot;
        public DailyMission Mission;
        public ParticleSystem ParticleSystem;

        public float DistanceToSpawnRecordDistance = 20f;
        public float MoonSpawnDistance = 1000;

        bool _gameStarted;
        private bool _spawnDistanceRecord = false;
        private bool _spawnMoon = false;
        private InputManager _inputManager;
        private PlayerViewModel _playerViewModel;
        private GameObject[] _systemGos;
        /// <summary>
        /// Set by PlayerDied and cleared by RestartGame, so a background pause is not raised while
        /// the death flow is showing.
        /// </summary>
        private bool _playerIsDead = false;
        /// <summary>
        /// Carrots already credited to the player model, so each death credits only the carrots
        /// gained since the last one.
        /// </summary>
        private int _countedCarrots;

        protected override void Awake()
        {
            GetService<MissionController>().ActivateMissions();
            GetService<AchievementsController>().ActivateGameAchievements();
            base.Awake();
            _inputManager = GetService<InputManager>();
            _playerViewModel = GetService<PlayerViewModel>();
            _inputManager.DisableGameInput();
            InitPlayer();
            DataContext.StartGame();
            BackgroundManager.StartGame(this.Player);
            LevelManager.StartGame(this.Player);
            WallManager.StartGame(this.Player);
            this.Player.GameController = this;
            Laser.Player = this.Player;

            // Physics and timed code stay frozen until the StartGame coroutine sets the scale back
            // to 1.
            Time.timeScale = 0f;

            // With no recorded best distance, the flag is preset so the highscore banner is never
            // spawned on a first run.
            if (_playerViewModel.Player.MaxDistance == 0f)
            {
                _spawnDistanceRecord = true;
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            Debug.Log("Pause" + pauseStatus);
            // Pauses only when the app goes to the background, the player is alive and time is not
            // already frozen at zero.
            if (pauseStatus && !_playerIsDead && Time.timeScale != 0)
            {
                DataContext.PauseGame();
            }
        }

        protected override void Start()
        {
            base.Start();
            RequestAd();
        }

        private void RequestAd()
        {
            // Any failure from the ad service is swallowed, so ads can never interrupt a start or
            // a restart.
            try
            {
                GetService<IAdService>().RequestAd();
            }
            catch (System.Exception){ }
            
        }

        void Update()
        {
            // NPC checks run before the early return, so they keep running on every frame once the
            // game has started.
            if (_gameStarted)
            {
                CheckNpcs();
            }

            
            
            // The start coroutine launches exactly once, and only after the TextureLoader field
            // holds null.
            if (_gameStarted || TextureLoader != null)
                return;

            _gameStarted = true;
            StartCoroutine(StartGame());
        }

        /// <summary>
        /// The else-if chain activates at most one NPC per frame. Each trigger distance is set to
        /// -1 once used, so every NPC fires a single time; if two thresholds are passed in the same
        /// frame, the second fires on the next frame.
        /// </summary>
        private void CheckNpcs()
        {
            if (IsTimeToTiggerNpc(DataContext.Distance, DataContext.CarrotBasketActivationDistance))
            {
                CarrotBasketNpc.ActivateNpc(Player);
                DataContext.CarrotBasketActivationDistance = -1;
            }
            else if(IsTimeToTiggerNpc(DataContext.Distance, DataContext.RottenCarrotActivationDistance))
            {
                RottenNpc.ActivateNpc(Player);
                DataContext.RottenCarrotActivationDistance = -1;
            }
            else if (IsTimeToTiggerNpc(DataContext.Distance, DataContext.RainbowCarrotDistance))
            {
                RainbowCarrot.Activate(Player);
                DataContext.RainbowCarrotDistance = -1;
            }
            else if (IsTimeToTiggerNpc(DataContext.Distance, DataContext.DailyMissionDistance))
            {
                Mission.Activate(Player);
                DataContext.DailyMissionDistance = -1;
            }
        }

        /// <summary>
        /// Returns true only when the target is not the -1 "used" marker and has been strictly
        /// passed. For example, a target of 500 fires at a distance of 500.1 but not at exactly
        /// 500.
        /// </summary>
        private bool IsTimeToTiggerNpc(float distance, int targetDistance)
        {
            if (targetDistance == -1)
                return false;

            if (targetDistance < distance)
            {
                return true;
            }
            return false;
        }

        private IEnumerator StartGame()
        {
            GetService<IAudioService>().PlayInGameMusic();
            // The loading screen's hide routine is awaited, so time and input are released only
            // after it finishes.
            yield return GetService<ILoadingService>().HideLoading();
            Time.timeScale = 1;
            _inputManager.EnableGameInput();
        }

        private void InitPlayer()
        {
            this.Player = ResourceInstantiator.CreateBunny(gameObject, DataContext.BunnyType).GetComponent<PlayerBehaviour>();
            // Random.Range with ints excludes 100, so 51 to 99 give 1 (49 chances in 100) and the
            // rest give -1. This mirrors the spawn x to a random side.
            var variation = Random.Range(0, 100) > 50 ? 1f : -1f;
            // Overwrites the public field itself, and z becomes 0.
            InitialBunnyPosition = new Vector3(InitialBunnyPosition.x * variation, InitialBunnyPosition.y);
            Player.transform.localPosition = InitialBunnyPosition;
        }

        public void PlayerDied()
        {
            _playerIsDead = true;

            var viewModel = GetService<PlayerViewModel>();
            viewModel.UpdateMaxDistance(DataContext.Distance);
            // If 30 carrots were held at the first death, 30 are credited; after a revive and 45
            // carrots at the next death, only 15 more are credited.
            viewModel.UpdateCarrotCount(DataContext.Carrots - _countedCarrots);
            _countedCarrots = DataContext.Carrots;

            DataContext.GameEnded(false);
        }

        void FixedUpdate()
        {
            // Distance is the player's own travel plus the background's scrolled height; the NPC
            // checks and background spawns both read this total.
            DataContext.Distance = Player.TravelDistance + BackgroundManager.CurrentHeight;
            SpawnBgElementIfRequired(_playerViewModel.Player.MaxDistance, DataContext.Distance, HighscoreBanner, ref _spawnDistanceRecord);
            SpawnBgElementIfRequired(MoonSpawnDistance, DataContext.Distance, Moon, ref _spawnMoon);
        }

        /// <summary>
        /// Activates an element once, when the player comes within DistanceToSpawnRecordDistance of
        /// its target. For example, a best of 300 at a current distance of 281 leaves 19, which is
        /// under 20, so the element spawns. The ref flag makes this one-shot.
        /// </summary>
        private void SpawnBgElementIfRequired(float spawnDistance, float currDistance, PlayerAwareBgElement element, ref bool spawn)
        {
            if (spawn)
                return;

            var distance = spawnDistance - currDistance;
            if (distance < DistanceToSpawnRecordDistance)
            {
                spawn = true;
                element.Activate(Player, spawnDistance);
            }
        }

        public void GameEnd()
        {
            // After this the laser's Player reference compares equal to null under Unity's
            // destroyed-object equality, so the laser stops itself.
            Destroy(Player.gameObject);
        }

        public void ReadyToRestart()
        {
            SetSystemGoAs(false);
        }

        public void RestartGame()
        {
            _playerIsDead = false;
            Player.Revive();
            LevelManager.PlayerRevived();
            SetSystemGoAs(true);
            Slam.Log.Instance.PlayerRevived();

            RequestAd();
        }

        /// <summary>
        /// Clearing Laser.Player makes the laser zero its velocity and idle. Reactivating first
        /// halts it for HaltTime seconds, giving a revived player a grace period.
        /// </summary>
        public void SetSystemGoAs(bool isActive)
        {
            if (isActive)
            {
                Laser.HaltForAwhile();
            }
            Laser.Player = isActive ? Player : null;
        }
    }
}
