/*
 * Runs the main menu. It starts loading the game, keeps the carrot count and the carrotige and
 * rate buttons in step with the player, loads daily rewards and opens any pending rewards. Its
 * buttons hand off to navigation, rating, or starting the game.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views.Components;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class StoreView : IoView<MainViewModel>
    {
        public GameObject CarrotigeGo;
        public GameObject RateGo;
        public GameObject AboutGo;
        public GameObject LeaderBoardsGo;
        public TextMeshProUGUI Carrots;

        private PlayerViewModel _playerViewModel;

        protected override void Start()
        {
            base.Start();

            // The game starts loading as soon as the menu appears; StartGame later calls LoadGame.
            DataContext.StartLoadingGame(true);

            _playerViewModel = GetService<PlayerViewModel>();
            _playerViewModel.Player.Bind(p =>
            {
                Carrots.text = p.Carrots.ToString();
                // The carrotige button and the rate button take turns in one slot; once the player
                // has rated, the about button takes the rate button's visibility instead.
                CarrotigeGo.SetActive(p.CanUseCarrotige);
                RateGo.SetActive(!p.CanUseCarrotige);

                if (_playerViewModel.Player.Rated)
                {
                    AboutGo.SetActive(RateGo.activeSelf);
                    RateGo.SetActive(false);
                }
            }, true);

            GetService<DailyRewardViewModel>().Load();

            if (GetService<RewardController>().HasPendingRewards)
            {
                // Rewards left over from earlier are opened on the menu, so the reward screen can
                // show before the player does anything.
                GetService<RewardViewModel>().OpenReward();
            }
            
            PromoService.ShowEndGamePromo();

            // The store always opens on the Ride category.
            GetService<StoreViewModel>().CurrentCategory = StoreItemType.Ride;
        }

        public void StartGame()
        {
            var audio = GetService<IAudioService>();
            audio.FadeMusic();
            audio.PlaySfx(Sfx.Start);
            DataContext.LoadGame();
        }

        public void OpenOptions()
        {
            GetService<GameNavigationService>().OpenOptions();
        }

        public void OpenAchievements()
        {
            GetService<GameNavigationService>().OpenAchievements();
        }

        public void OpenCarrotige()
        {
            GetService<GameNavigationService>().OpenCarrotige();
        }

        public void OpenAbout()
        {
            GetService<GameNavigationService>().OpenCredits();
        }

        public void Rate()
        {
            RateService.LaunchRate();
        }

        public void OpenLeaderboards()
        {
            GetService<GameNavigationService>().OpenLeaderboards();
        }

        public void OpenStore()
        {
            GetService<GameNavigationService>().OpenStore();
        }
    }
}
