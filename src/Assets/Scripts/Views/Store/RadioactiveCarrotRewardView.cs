/*
 * Runs the free reward button that comes back on a timer. It reads the player's next free time,
 * counts down to it in game time, and then shows a pulsing button. _endTime is both the countdown
 * target in Time.time seconds and a flag, where 0 means the reward can be taken. Accepting the
 * prompt watches an ad and grants 3 random rewards; declining grants 1. Either way the player's
 * timer is reset and the countdown starts again.
 */
using Assets.IOToolkit.Helpers;
using Assets.IOToolkit.Resources;
using Assets.IOToolkit.Views;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.ViewModels;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Store
{
    public class RadioactiveCarrotRewardView : IoView<RewardViewModel>
    {
        public GameObject Button;
        public GameObject DisableImage;
        public Image EffectImage;
        public bool TestReward;
        public TextMeshProUGUI Timer;

        private PlayerController _playerController;

        private float _endTime;

        /// <summary>
        /// The reward can be taken only while _endTime is exactly 0, which only EnableReward sets.
        /// </summary>
        private bool IsRewardAvailable
        {
            get { return _endTime == 0; }
        }

        protected override void Start()
        {
            base.Start();
            _playerController = GetService<PlayerController>();
            // A player with no next free time yet gets one set up before the comparison below.
            if (_playerController.Player.NextFreeRadioactiveCarrot == null)
            {
                _playerController.Player.ResetRadioactiveCarrot();
            }

            if (_playerController.Player.NextFreeRadioactiveCarrot != null &&
                DateTime.Now >= _playerController.Player.NextFreeRadioactiveCarrot.Value)
            {
                EnableReward();
            }
            // This runs even when the reward was just enabled; a time already passed gives an
            // _endTime in the past, and the next FixedUpdate then finds it reached and enables the
            // reward again.
            EnableTimer(_playerController.Player.NextFreeRadioactiveCarrot);
        }

        /// <summary>
        /// The wall-clock gap is turned into a Time.time target: with 90 seconds left at Time.time
        /// 10, _endTime becomes 100.
        /// </summary>
        private void EnableTimer(DateTime? playerNextFreeRadioactiveCarrot)
        {
            var diff = playerNextFreeRadioactiveCarrot.Value - DateTime.Now;
            var totalSecondsLeft = diff.TotalSeconds;
            _endTime = Time.time + (float)totalSecondsLeft;
            ChangeObjectsState(true);
        }

        private void EnableReward()
        {
            _endTime = 0;
            ChangeObjectsState(false);
        }

        /// <summary>
        /// Switches between the countdown state (timer and disabled image) and the ready state
        /// (button and pulsing effect); each flag drives its opposite pair.
        /// </summary>
        private void ChangeObjectsState(bool onTimer)
        {
            Button.SetActive(!onTimer);
            DisableImage.SetActive(onTimer);
            EffectImage.gameObject.SetActive(!onTimer);
            Timer.gameObject.SetActive(onTimer);
        }

        private void FixedUpdate()
        {
            if (_endTime == 0)
            {
                // While ready, the effect alpha goes up and down between 0 and 1 once per second.
                EffectImage.color = EffectImage.color.WithAlpha(Mathf.PingPong(Time.time * 2, 1));
                return;
            }

            Timer.text = TimerHelpers.TimeToPrettyString(_endTime - Time.time);
            // TestReward ends the countdown early and clears itself, so it triggers once each time
            // it is set.
            if (Time.time >= _endTime || TestReward)
            {
                EnableReward();
                TestReward = false;
            }
        }

        public void ShowReward()
        {
            if (!IsRewardAvailable) return;

            var messageBoxService = GetService<MessageBoxService>();

            messageBoxService.Show(ResourceManager.GetString("HourlyWatchAd"), isOk =>
            {
                // The hours since the reward became due are read before ResetRadioactiveCarrot
                // changes the player's next free time.
                DataContext.OpenRandomReward(isOk ? 3 : 1);
                var hoursFromLastHour = DateTime.Now
                    .Subtract(_playerController.Player.NextFreeRadioactiveCarrot.Value).TotalHours;
                _playerController.Player.ResetRadioactiveCarrot();
                EnableTimer(_playerController.Player.NextFreeRadioactiveCarrot);
                Log.Instance.ReportHourlyReward(hoursFromLastHour);

                if (isOk)
                {
                    // The rewards are granted before the ad and its callback is empty, so the
                    // reward does not wait for the ad to finish.
                    GetService<IAdService>().ShowAd(() => { });
                }

                GetService<AnalyticsService>().ReportHourlyReward(isOk);
            });
        }
    }
}
