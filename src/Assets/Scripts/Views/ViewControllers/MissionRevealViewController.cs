/*
 * Plays the end-of-run mission screen. Mission cards that were just completed are flipped away,
 * then revealed one at a time, each followed by its reward. Start sets up the cards from the last
 * missions and hides the completed ones at once. TriggerCompleteAndReward works as a step that
 * runs again on each RewardFulfilled event: _lastMissionChecked is a cursor over the completed
 * missions. When none are left it opens the daily mission reward if one is due, or else flips the
 * completed cards to their new missions and marks the rewards as done.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views.Components;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Views.ViewControllers
{
    public class MissionRevealViewController : IoView<MissionsViewModel>
    {
        public float XHiddenPosition;
        public float AnimationTime = 0.2f;
        public float MissionAnimationTime = 1f;
        public float MissionAnimationTimeStep = 0.1f;

        private MissionView[] _missionViews;
        private float _xDisplayPosition;
        private KeyValuePair<IGameMilestone, bool>[] _prevMissions;
        private int _lastMissionChecked;
        private RewardViewModel _rewardViewModel;
        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();

            _audio = GetService<IAudioService>();
            _rewardViewModel = GetService<RewardViewModel>();
            _missionViews = GetComponentsInChildren<MissionView>();
            // Views and missions are matched by index, so there must be at least as many last
            // missions as child mission views.
            _xDisplayPosition = _missionViews[0].GetComponent<RectTransform>().transform.position.x;

            _prevMissions = DataContext.MissionController.LastMissions;

            for (var i = 0; i < _missionViews.Length; i++)
            {
                _missionViews[i].ConfigureMission(_prevMissions[i].Key);
                _missionViews[i].ShowSkip();

                // Completed cards are turned away instantly (time 0) and their progress is
                // removed, so they can be revealed later.
                if (_prevMissions[i].Value)
                {
                    XRotationAnimationBehaviour.AnimateOut(_missionViews[i].gameObject, 0);
                    _missionViews[i].RemoveProgress();
                }
            }
        }

        public void TriggerCompleteIfPossible()
        {
            // The reward chain starts when any mission was completed or the daily mission is done;
            // otherwise the rewards are marked done at once.
            if (!_prevMissions.All(m => !m.Value) || DataContext.DailyMissionCompleted)
            {
                _rewardViewModel.RewardFulfilled += _rewardViewModel_RewardFulfilled;
                TriggerCompleteAndReward();

                return;
            }

            DataContext.MissionRewardsFullfilled = true;
        }

        private void _rewardViewModel_RewardFulfilled(object sender, System.EventArgs e)
        {
            TriggerCompleteAndReward();
        }

        private void TriggerCompleteAndReward()
        {
            // Worked case: flags [true, false, true] open mission 0's reward with the cursor at 1;
            // the next RewardFulfilled skips 1, opens mission 2's reward and moves the cursor to
            // 3; the one after that falls through to the daily reward or the final reveal.
            for (var i = _lastMissionChecked; i < _prevMissions.Length; i++)
            {
                if (!_prevMissions[i].Value)
                {
                    continue;
                }

                StartCoroutine(StartRewardDisplay(i));
                _lastMissionChecked = i + 1;
                // Only one reward opens per call; the rest wait for the next RewardFulfilled.
                return;
            }

            if (DataContext.DailyMissionCompleted)
            {
                DataContext.OpenDailyMissionReward();
                return;
            }

            // Every completed card is given its replacement from CurrentMissions at the same index
            // and flipped back in.
            for (var i = 0; i < _prevMissions.Length; i++)
            {
                if (!_prevMissions[i].Value)
                {
                    continue;
                }

                var missionView = _missionViews[i];
                missionView.ConfigureMission(DataContext.MissionController.CurrentMissions[i]);
                XRotationAnimationBehaviour.AnimateIn(missionView.gameObject, AnimationTime);

                _audio.PlaySfx(Sfx.MissionComplete);


                missionView.ShowSkip();
            }

            DataContext.MissionRewardsFullfilled = true;
            // Removing the handler ends the chain so later rewards do not restart it.
            Cleanup();
        }

        /// <summary>
        /// With AnimationTime 0.2 the card turns in over 0.2s, switches to completed over 0.05s,
        /// and the reward opens after a further 0.1s.
        /// </summary>
        private IEnumerator StartRewardDisplay(int i)
        {
            _missionViews[i].SetCompletedState(false, 0);

            _audio.PlaySfx(Sfx.MissionCompleteTurn);
            yield return XRotationAnimationBehaviour.AnimateIn(_missionViews[i].gameObject, AnimationTime).WaitForCompletion();

            _missionViews[i].SetCompletedState(true, AnimationTime / 4);

            yield return new WaitForSeconds(AnimationTime / 2);
            DataContext.OpenReward(_prevMissions[i].Key);
        }

        private void Cleanup()
        {
            if (_rewardViewModel != null)
            {
                _rewardViewModel.RewardFulfilled -= _rewardViewModel_RewardFulfilled;
            }
        }

        /// <summary>
        /// The handler is removed and the missions view model is reset when the screen is
        /// destroyed, including when the chain never finished.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Cleanup();
            DataContext.Initialize();
        }
    }
}
