/*
 * Daily reward popup that, once the panel has animated in, replays the claim animation for each
 * reward already claimed. Closing it claims the next card, records today's reward, then runs the
 * base close.
 */
using System.Collections;
using Assets.Scripts.ViewModels;
using DG.Tweening;

namespace Assets.Scripts.Views.Reward
{
    public class DailyRewardPopupView : PopupView
    {
        public DailyRewardItem[] Rewards;
        private DailyRewardViewModel _viewModel;

        protected override void AnimateIn()
        {
            base.AnimateIn();
            _viewModel = GetService<DailyRewardViewModel>();
            StartCoroutine(AnimateRewards());
        }

        private IEnumerator AnimateRewards()
        {
            yield return Animation.AnimateIn().WaitForCompletion();
            for (int i = 0; i < this._viewModel.ClaimedRewards; i++)
            {
                yield return Rewards[i].Claim();
            }
        }

        public override void Close()
        {
            StartCoroutine(DoClose());
        }

        private IEnumerator DoClose()
        {
            // Index ClaimedRewards is the first card not yet replayed: with 2 claimed, cards 0 and
            // 1 were replayed on open and card 2 animates here before ClaimTodaysReward is called.
            yield return Rewards[_viewModel.ClaimedRewards].Claim();
            _viewModel.ClaimTodaysReward();
            base.Close();
        }
    }
}
