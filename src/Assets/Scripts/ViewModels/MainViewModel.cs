/*
 * Drives scene changes between the main menu and the game. StartLoadingGame(false) begins loading
 * the game scene and keeps the operation in _oper. LoadGame shows the loading screen from a
 * coroutine, starts the load if none is pending, lets the scene activate, and clears _oper once it
 * is done. LoadMainMenu also restores time scale and ends game tracking when leaving from the
 * pause menu.
 */
using Assets.IOToolkit.Services;
using Assets.IOToolkit.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.ViewModels
{
    public class MainViewModel : GameViewModelBase
    {
        private readonly GameNavigationService _gameNavigationService;
        private readonly ILoadingService _loadingService;
        private readonly ICoroutineService _coroutineService;
        private readonly RewardController _rewardController;
        private readonly MissionController _missionController;
        private readonly AchievementsController _achievementsController;
        /// <summary>
        /// Pending game scene load; null when none is in progress.
        /// </summary>
        private AsyncOperation _oper;
        public MainViewModel(GameNavigationService gameNavigationService,
                             ILoadingService loadingService,
                             ICoroutineService coroutineService,
                             RewardController rewardController,
                             MissionController missionController,
                             AchievementsController achievementsController)
        {
            _gameNavigationService = gameNavigationService;
            _loadingService = loadingService;
            _coroutineService = coroutineService;
            _rewardController = rewardController;
            _missionController = missionController;
            _achievementsController = achievementsController;
        }

        public void LoadGame()
        {
            _coroutineService.StartCoroutine(LoadGameInternal());
        }

        private IEnumerator LoadGameInternal()
        {
            // Waits for the loading screen first, so it is visible before the scene switch.
            yield return _loadingService.ShowLoading(); //to avoid freezing when loading
            if (_oper == null)
            {
                // Passes false because the default true returns without loading anything.
                StartLoadingGame(false);
            }
            // Lets the loaded scene switch in, waits for it, then resets _oper so the next call
            // starts a fresh load.
            _oper.allowSceneActivation = true;
            yield return _oper;
            _oper = null;
        }

        public void LoadMainMenu(bool fromPause = false)
        {
            _gameNavigationService.LoadMainMenu();
            // When leaving from pause, time scale goes back to 1, the game end is logged, and game
            // missions and achievements are deactivated.
            if (fromPause)
            {
                Time.timeScale = 1f;
                Log.Instance.GameEnd(true);
                _missionController.DeactivateMissions(true);
                _achievementsController.DeactivateGameAchievements();
            }
        }

        public void StartLoadingGame(bool rewardAware = true)
        {
            // With the default true nothing is loaded; only an explicit false starts the scene
            // load.
            if (rewardAware)
            {
                return;
            }
            _oper = _gameNavigationService.StartLoadingGame();
        }
    }
}
