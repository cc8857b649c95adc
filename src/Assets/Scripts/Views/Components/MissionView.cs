/*
 * Shows one mission milestone: description, reward image, completed mark, a remaining-progress bar
 * and a skip control. ConfigureMission fills the view and binds to IsCompleted so the mark
 * animates in when the milestone completes. SkipMission asks MissionsViewModel to skip; on success
 * it flips the skip button and rotates the card out. It then replaces the milestone through
 * MissionController, reconfigures, and rotates back in with the skip panel shown.
 * ToogleMissionSkip and ToogleButtonPosition open or close the skip content and mirror its button
 * between two positions.
 */
using System.Collections;
using Assets.IOToolkit.Slam.Milestones;
using Assets.IOToolkit.Views;
using Assets.Scripts.Behaviours.Animation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Scripts.Views.Components
{
    public class MissionView : IoView
    {
        public float TotalWidth = 600;
        public TextMeshProUGUI Description;
        public Image Image;
        public GameObject Completed;
        public TextMeshProUGUI ProgressText;
        public Image Progress;
        public GameObject Skip;
        public GameObject SkipContent;
        public GameObject SkipActivationButton;
        public TextMeshProUGUI Price;
        public bool IsSkipActive;

        private IGameMilestone _milestone;

        public void ConfigureMission(IGameMilestone milestone)
        {
            _milestone = milestone;
            Skip.SetActive(false);
            Completed.SetActive(milestone.IsCompleted);
            if (Description != null)
            {
                Description.text = milestone.GetMissionDescription();
            }

            Image.sprite = ResourceInstantiator.GetMissionImage(milestone.RewardType);
            // The callback ignores changes to an incomplete state. On completion it shows the
            // completed mark and disposes the binder, so it acts at most once per binding.
            Binder.Bind(milestone, "IsCompleted", m =>
            {
                if (!m.IsCompleted)
                {
                    return;
                }

                SetCompletedState(true);
                Binder.Dispose();
            }, false);

            if (ProgressText != null && milestone.HasProgress && !milestone.IsCompleted)
            {
                // The bar and label show what remains, not what is done. For Goal 10 and Progress
                // 4 the label reads 6/10 and the bar is sized by (10 - 4) / 10 of the usable
                // width.
                var percentage = (milestone.Goal - milestone.Progress) / milestone.Goal;
                ProgressText.text = $"{(milestone.Goal - milestone.Progress):0}/{milestone.Goal:0}";
                // The usable width is TotalWidth less twice this view's world x.
                var totalBarWidth = TotalWidth - transform.position.x * 2;
                var rectTrans = Progress.GetComponent<RectTransform>();
                rectTrans.sizeDelta = new Vector2(
                    percentage * totalBarWidth,
                    rectTrans.sizeDelta.y);
            }
            else
            {
                // Completed missions, and missions without progress, hide both the bar and the
                // label.
                RemoveProgress();
            }
        }

        public Coroutine AnimateComplete()
        {
            return StartCoroutine(AnimateCompleteInternal());
        }

        /// <summary>
        /// Shows the completed mark, then waits .4 seconds so a caller yielding on AnimateComplete
        /// waits for it.
        /// </summary>
        private IEnumerator AnimateCompleteInternal()
        {
            Completed.SetActive(true);
            yield return new WaitForSeconds(.4f);
        }

        public void SetCompletedState(bool state, float animationTime = 0f)
        {
            Completed.SetActive(state);
            if (!state)
            {
                return;
            }

            // The rotation plays only when the mark is switched on.
            YRotationAnimationBehaviour.AnimateIn(Completed, animationTime);
        }

        public void RemoveProgress()
        {
            if (ProgressText != null)
            {
                ProgressText.gameObject.SetActive(false);
            }

            if (Progress != null)
            {
                Progress.gameObject.SetActive(false);
            }
        }

        public void SkipMission()
        {
            var didSkip = GetService<MissionsViewModel>().Skip(_milestone);

            if (didSkip)
            {
                // Puts the skip button back in its mirrored position before the card rotates out.
                ToogleButtonPosition();

                XRotationAnimationBehaviour.AnimateOut(gameObject, .2f).OnComplete(() =>
                {
                    // The swap runs in OnComplete, so it happens while the card is turned away.
                    // ConfigureMission hides the skip panel, and ShowSkip brings it back collapsed
                    // with the new milestone's price.
                    _milestone = GetService<MissionController>().ReplaceMission(_milestone);
                    ConfigureMission(_milestone);
                    RemoveProgress();
                    ShowSkip();
                    XRotationAnimationBehaviour.AnimateIn(gameObject, .2f);
                });
            }
        }

        public void ShowSkip()
        {
            Skip.SetActive(true);
            IsSkipActive = false;
            Price.text = MissionController.GetMissionSkipCost(_milestone).ToString();
            SkipContent.SetActive(false);
        }

        public void ToogleMissionSkip()
        {
            SkipActivationButton.SetActive(false);
            SkipContent.SetActive(true);
            // IsSkipActive chooses hiding or showing. The content is activated first so either
            // tween is visible, and the button is restored and mirrored after the tween.
            // IsSkipActive flips at once, not when the tween ends.
            var tween = IsSkipActive ? YRotationAnimationBehaviour.AnimateOut(SkipContent, .2f) : YRotationAnimationBehaviour.AnimateIn(SkipContent, .2f);
            tween.OnComplete(ToogleButtonPosition);
            IsSkipActive = !IsSkipActive;
        }

        private void ToogleButtonPosition()
        {
            SkipActivationButton.SetActive(true);
            // Negates x and adds 180 degrees of z rotation, so two calls return the button to
            // where it started.
            SkipActivationButton.transform.localPosition = new Vector3(
                SkipActivationButton.transform.localPosition.x * -1,
                SkipActivationButton.transform.localPosition.y);
            SkipActivationButton.transform.localRotation = Quaternion.Euler(
                0,
                0,
                SkipActivationButton.transform.localRotation.eulerAngles.z + 180);
        }
    }
}
