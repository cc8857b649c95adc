/*
 * Runs the reward box screen. It opens a box, lays out its rewards and waits for the player to
 * continue, then repeats this while the view model still has rewards. Bindings on the view model
 * drive each stage: BoxOpen hides the box and deals the reward cards, RewardsRevealed shows the
 * continue prompt once every card is turned, and RewardSource shows the daily reporter.
 * CheckForMoreRewards resets the screen and asks the view model for the next batch. It stops early
 * when no batch is returned.
 */
using Assets.IOToolkit.Views;
using Assets.IOToolkit.Views.Bindings.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views.Components;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views.Reward
{
    public class RewardManager : IoView<RewardViewModel>
    {
        public float AnimationTime = 1f;
        public OpeningBoxView OpeningView;
        public RewardDisplayController Displayer;
        public DailyRewardReporter DailyReporter;
        public GameObject TapToContinue;

        private InputManager _input;
        public bool _wasTapping = false;
        public bool _tapped = false;

        protected override void Start()
        {
            base.Start();

            DataContext.Bind("BoxOpen", _ =>
            {
                // Only the change to open matters here; CheckForMoreRewards sets BoxOpen back to
                // false, and that change must not deal cards.
                if (!DataContext.BoxOpen)
                {
                    return;
                }

                OpeningView.gameObject.SetActive(false);
                Displayer.ShowRewards(DataContext.Rewards.Count);
            }, false);

            DataContext.Bind("RewardsRevealed", _ =>
            {
                if (DataContext.Rewards == null)
                    return;

                // The prompt appears once the reveal count reaches the reward count, so with 3
                // rewards it shows after the third card is turned.
                if (DataContext.RewardsRevealed == DataContext.Rewards.Count)
                {
                    TapToContinue.SetActive(true);
                }
            }, false);

            DataContext.Bind("RewardSource", _ =>
            {
                DailyReporter.gameObject.SetActive(DataContext.RewardSource == RewardSource.DailyMission);
            }, false);

            _input = GetService<InputManager>();

            CheckForMoreRewards();
            // When rewards are found, CheckForMoreRewards has already called Restart, so the intro
            // animation is started a second time from its starting pose.
            Restart();
        }

        /// <summary>
        /// Plays the box intro: a half turn about Z from 180 degrees back to upright, while the box
        /// grows from 1% to full size, both lasting AnimationTime.
        /// </summary>
        private void Restart()
        {
            OpeningView.transform.localRotation = Quaternion.Euler(0, 0, 180);
            OpeningView.transform.DOLocalRotateQuaternion(Quaternion.identity, AnimationTime);

            OpeningView.transform.localScale = new Vector3(0.01f, 0.01f);
            OpeningView.transform.DOScale(new Vector3(1, 1, 1), AnimationTime);
        }

        /// <summary>
        /// The old cards, the open flag and the prompt are cleared before UpdateRewards, so a new
        /// batch never appears on top of the previous one.
        /// </summary>
        private void CheckForMoreRewards()
        {
            _wasTapping = true;

            DataContext.BoxOpen = false;
            Displayer.CleanupRewards();
            TapToContinue.SetActive(false);

            DataContext.UpdateRewards();

            // With no further rewards the box is not reset or shown again, so the screen stays
            // empty.
            if (DataContext.Rewards == null)
                return;

            OpeningView.Reset();
            OpeningView.gameObject.SetActive(true);

            Restart();
        }

        public void CloseClicked()
        {
            TapToContinue.SetActive(false);
            // Continuing goes straight on to the next batch, so one box after another is shown
            // until UpdateRewards gives back null.
            CheckForMoreRewards();
        }
    }
}
