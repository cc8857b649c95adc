using System;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class HomeView : IoView<GameViewModel>
    {
        public TextMeshProUGUI Text;
        private MetricController _metricsController;
        private GameNavigationService _navService;

        protected override void Start()
        {
            base.Start();
            _metricsController = GetService<MetricController>();
            _navService = GetService<GameNavigationService>();

            GetService<DailyRewardViewModel>().Load();
            Text.text = $"©{DateTime.Now.Year} Sample Studio";

            var playerController = GetService<PlayerController>();

            // Openings % 10 == 0 holds at 0, 10, 20 and so on.
            if (!playerController.Player.Rated && _metricsController.GlobalMetrics.Openings%10 == 0)
            {
                GetService<MessageBoxService>().Show(ResourceManager.GetString("RateDesc"), wasOk =>
                {
                    if (wasOk)
                    {
                        // Rated is set only when the user accepts, so a dismissed prompt returns
                        // at the next multiple of ten.
                        playerController.Player.Rated = true;
                        RateService.LaunchRate();
                    }
                });
            }
        }

        public void GoToMainMenuOrStartGame()
        {
            // An Openings count of 0 or 1 goes straight into a game with the start sound and a
            // music fade.
            if (_metricsController.GlobalMetrics.Openings > 1)
            {
                GetService<MainViewModel>().LoadMainMenu(false);
            }
            else
            {
                var audio = GetService<IAudioService>();
                audio.PlaySfx(Sfx.Start);
                audio.FadeMusic();
                GetService<MainViewModel>().LoadGame();
            }
        }

        public void RateGame()
        {
            RateService.LaunchRate();
        }

        public void GoToCreditsMenu()
        {
            _navService.OpenCredits();
        }

        public void OpenTwitter()
        {
            Application.OpenURL("http://social.example/gamepage");
        }
        public void OpenFacebook()
        {
            Application.OpenURL("https://community.example/gamepage");
        }
    }
}
