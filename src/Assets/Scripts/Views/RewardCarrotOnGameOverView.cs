/*
 * Offers a bonus reward on the game-over screen after a run in which the reward carrot was caught;
 * when no carrot was caught it closes at once. Dismissing it plays a flip-out animation and then
 * shows the game-over view. Watching an ad hides the panel, opens a reward through the game view
 * model and waits for the reward view model's RewardFulfilled event before dismissing. The one-off
 * subscription is removed in that handler.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Ads;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Controllers;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class RewardCarrotOnGameOverView : IoView<GameViewModel>
    {
        public GameOverView GameOverView;

        protected override void Start()
        {
            base.Start();

            if (!DataContext.CaughtRewardCarrot)
            {
                // A zero-length hide still finishes through the tween callback, so the game-over
                // view is shown even when no offer is made.
                Dismiss(0);
                return;
            }

            YRotationAnimationBehaviour.AnimateIn(gameObject);
        }

        public void Dismiss(float time = 0.2f)
        {
            // DOTween's OnComplete replaces the callback set in Hide, which is why this callback
            // also deactivates the object itself before showing the game-over view.
            Hide(time).OnComplete(() => { gameObject.SetActive(false); GameOverView.Show(); });
        }

        public void Skip()
        {
            Dismiss();
        }

        private Tween Hide(float time = 0.2f)
        {
            return YRotationAnimationBehaviour.AnimateOut(gameObject, time)
                .OnComplete(() => gameObject.SetActive(false));
        }

        public void SeeAd()
        {
            GetService<IAdService>().ShowAd(() =>
            {
                Hide(0.2f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    // The handler is attached only after the ad finishes and the panel is hidden,
                    // just before the reward opens, so it reacts to the reward that this panel
                    // started.
                    GetService<RewardViewModel>().RewardFulfilled += RewardCarrotOnGameOverView_RewardFulfilled;
                    DataContext.OpenReward();
                });
            });
        }

        private void RewardCarrotOnGameOverView_RewardFulfilled(object sender, System.EventArgs e)
        {
            // Unsubscribing first keeps later rewards from other screens from dismissing this
            // panel again.
            GetService<RewardViewModel>().RewardFulfilled -= RewardCarrotOnGameOverView_RewardFulfilled;
            Dismiss(0);
        }
    }
}
