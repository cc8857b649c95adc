/*
 * Loads scenes by name: full loads for the main menu and the game, additive loads for popups. A
 * list of open popup names stops the same popup from loading twice and limits unloading to popups
 * opened here. The list is cleared on full loads because those replace any additive scenes. The
 * revive menu is a registered GameObject that is activated rather than loaded as a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Services
{
    public class GameNavigationService
    {
        /// <summary>
        /// Each constant is a scene name and has to match a scene in the build.
        /// </summary>
        public const string Boot = "Boot";
        public const string Home = "Home";
        public const string MainMenu = "MainMenu";
        public const string Game = "Game";
        public const string Pause = "Pause";
        public const string GameOver = "GameOver";
        public const string Rewards = "Rewards";
        public const string DailyReward = "DailyReward";
        public const string IapStore = "IapStore";
        public const string Options = "Options";
        public const string Achievements = "Achievements";
        public const string Carrotige = "Carrotige";
        public const string Credits = "Credits";
        public const string Leaderboards = "Leaderboards";

        private readonly List<string> _openPopups = new List<string>();
        /// <summary>
        /// Set by RegisterMenuView; OpenReviveMenu throws NullReferenceException if it was never
        /// set.
        /// </summary>
        private GameObject _reviveMenu;

        public void LoadMainMenu()
        {
            _openPopups.Clear();
            SceneManager.LoadScene(MainMenu);
        }

        public AsyncOperation StartLoadingGame()
        {
            _openPopups.Clear();
            var operation = SceneManager.LoadSceneAsync(Game);
            // Activation is held back, so the scene loads in the background but does not switch in
            // until the caller sets allowSceneActivation to true.
            operation.allowSceneActivation = false;
            return operation;
        }

        public void RegisterMenuView(GameObject menu)
        {
            _reviveMenu = menu;
        }

        public void OpenReviveMenu()
        {
            _reviveMenu.SetActive(true);
        }

        public void OpenGameOver()
        {
            OpenPopup(GameOver);
        }

        public void OpenPause()
        {
            OpenPopup(Pause);
        }

        public void ClosePause()
        {
            ClosePopup(Pause);
        }

        public void OpenRewards()
        {
            OpenPopup(Rewards);
        }

        public void UnloadRewards()
        {
            ClosePopup(Rewards);
        }

        public void OpenDailyReward()
        {
            OpenPopup(DailyReward);
        }

        public void OpenStore()
        {
            OpenPopup(IapStore);
        }

        public void OpenOptions()
        {
            OpenPopup(Options);
        }

        public void OpenAchievements()
        {
            OpenPopup(Achievements);
        }

        public void OpenCarrotige()
        {
            OpenPopup(Carrotige);
        }

        public void OpenCredits()
        {
            OpenPopup(Credits);
        }

        public void OpenLeaderboards()
        {
            OpenPopup(Leaderboards);
        }

        public void ClosePopup(string name)
        {
            // Remove returns false for a popup not opened here, and then nothing is unloaded.
            if (_openPopups.Remove(name))
            {
                SceneManager.UnloadSceneAsync(name);
            }
        }

        private void OpenPopup(string name)
        {
            // Repeated opens are ignored while the popup is still tracked.
            if (_openPopups.Contains(name))
            {
                return;
            }

            _openPopups.Add(name);
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }
    }
}
