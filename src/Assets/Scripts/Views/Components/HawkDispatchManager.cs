/*
 * Schedules a group of hawks for one level part. Each hawk gets a warning marker that appears at a
 * time staggered by its height, and the hawk is released once its warning period ends. Start sorts
 * the child HawkView objects by y and pairs each with a warning: the first uses the assigned
 * Warning object and the rest use copies. Start also lowers the shared fall speed by the player's
 * HawkEyes level. Update waits until the level part is on screen, computes every show and release
 * time once, then forwards each frame to each HawkLaunchData. Deactivate only sets a flag that
 * those per-hawk updates act on.
 */
using System.Linq;
using Assets.IOToolkit.Helpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class HawkDispatchManager : DisableableItemView
    {
        /// <summary>
        /// The two values CurrentState takes. Update moves from Waiting to ShowingWarning once and
        /// has no path back.
        /// </summary>
        private const int Waiting = 0;
        private const int ShowingWarning = 1;

        public GameObject Warning;
        public GameObject HawkParent;
        public StaticLevelPartView StaticLevelPartView;
        public float WarningTime = 3;
        /// <summary>
        /// Seconds of delay added per unit of vertical distance between consecutive hawks in the
        /// sorted order.
        /// </summary>
        public float DistanceToTimeRatio = 2;
        /// <summary>
        /// Fall distance per physics step given to each hawk on release. Start subtracts .01 per
        /// HawkEyes level, so level 2 turns .05 into .03.
        /// </summary>
        public float HawkSpeed = .05f;

        public int CurrentState;

        private readonly System.Collections.Generic.List<HawkLaunchData> _launchData =
            new System.Collections.Generic.List<HawkLaunchData>();

        private bool _deactivated;

        private IAudioService _audio;

        protected override void Start()
        {
            base.Start();
            _audio = GetService<IAudioService>();
            // Sorting by ascending y makes hawks[0] the lowest, so the HawkY differences in Update
            // are non-negative and lower hawks are warned first. At least one HawkView child is
            // needed, because hawks[0] is read unconditionally.
            var hawks = HawkParent.GetComponentsInChildren<HawkView>().OrderBy(h => h.transform.position.y).ToArray();
            _launchData.Add(new HawkLaunchData(Warning, hawks[0], _audio));

            var playerHawkLvl = GetService<PlayerController>().Player.Gyzmos.Get(PlayerGyzmoType.HawkEyes, 0);
            HawkSpeed -= playerHawkLvl * .01f;
            for (var i = 1; i < hawks.Length; i++)
            {
                // Each extra hawk gets its own copy of the warning under the same parent. The copy
                // starts inactive so it appears only when its scheduled time comes.
                var warning = ResourceInstantiator.CreateCopy(Warning);
                warning.AddParent(Warning.transform.parent.gameObject);
                _launchData.Add(new HawkLaunchData(warning, hawks[i], _audio));
                warning.SetActive(false);
            }
        }

        private void Update()
        {
            if (CurrentState == Waiting)
            {
                if (!StaticLevelPartView.IsOnScreen)
                {
                    return;
                }

                // acc sums the delays along the sorted hawks. With hawks at y 0, 2 and 5 and a
                // ratio of 2, warnings appear at now, now+4 and now+10 seconds, and each hawk is
                // released WarningTime seconds after its warning.
                var acc = 0f;
                for (var i = 0; i < _launchData.Count; i++)
                {
                    var launchData = _launchData[i];

                    if (i - 1 >= 0)
                    {
                        acc += (_launchData[i].HawkY - _launchData[i - 1].HawkY) * DistanceToTimeRatio;
                    }

                    launchData.TimeToShowWarning = Time.time + acc;
                    launchData.TimeToReleaseHawk = launchData.TimeToShowWarning + WarningTime;
                }

                // Changing state here means the schedule is computed once, and the warning sound
                // plays once for the whole group.
                CurrentState = ShowingWarning;
                _audio.PlaySfx(Sfx.HawkWarning);
            }
            else
            {
                for (var i = 0; i < _launchData.Count; i++)
                {
                    // Every entry receives the same time, speed and deactivation flag, and each
                    // reacts to them independently.
                    _launchData[i].Update(Time.time, HawkSpeed, _deactivated);
                }
            }
        }

        public override void Deactivate()
        {
            // Every HawkLaunchData reads this flag on later frames. While still Waiting it has no
            // effect until the schedule is set and Update starts forwarding.
            _deactivated = true;
        }

        /// <summary>
        /// Per-hawk state: a warning marker and its animator, the scheduled times, and whether the
        /// hawk has been released.
        /// </summary>
        private class HawkLaunchData
        {
            public GameObject Warning;
            public HawkView Hawk;
            private readonly IAudioService _audio;
            public float TimeToShowWarning;
            public float TimeToReleaseHawk;
            public float HawkY;

            private Animator _animator;
            private const float MinWarningSpeed = .5f;
            private const float MaxWarningSpeed = 1f;
            private float _totalTime;
            private float _initialTime;
            private bool _deployed;

            public HawkLaunchData(GameObject warning, HawkView hawk, IAudioService audio)
            {
                Warning = warning;
                Hawk = hawk;
                _audio = audio;
                // HawkY is captured at construction, so spacing uses start positions. Speed is
                // zeroed to hold the hawk until release, and the warning is moved to the hawk's x
                // while keeping its own y.
                HawkY = hawk.transform.position.y;
                Hawk.Speed = 0f;
                warning.transform.position = new Vector3(hawk.transform.position.x, warning.transform.position.y);
                _animator = warning.GetComponent<Animator>();
            }

            public void Update(float time, float hawkSpeed, bool deactivated)
            {
                // When deactivated, an unreleased hawk only loses its warning, while a released
                // hawk is deactivated. This runs again on every frame after the flag is set.
                if (deactivated)
                {
                    if (!_deployed)
                    {
                        Warning.SetActive(false);
                    }
                    else
                    {
                        Hawk.Deactivate();
                    }
                }
                else if (time >= TimeToReleaseHawk)
                {
                    // The release branch only acts while the warning is visible, and it hides that
                    // warning. This makes the speed, flag and sound apply just once.
                    if (!Warning.activeSelf)
                    {
                        return;
                    }

                    Warning.SetActive(false);
                    Hawk.Speed = hawkSpeed;
                    _deployed = true;
                    _audio.PlaySfx(Sfx.Hawk);
                }
                else if (time >= TimeToShowWarning && !Warning.activeSelf)
                {
                    // Records when the warning actually appeared, so _totalTime is the real
                    // remaining warning span used for the animation ramp.
                    _initialTime = time;
                    _totalTime = TimeToReleaseHawk - _initialTime;
                    Warning.SetActive(true);
                }
                else
                {
                    // percentage runs from 0 to 1 across the warning, and the animator speed ramps
                    // from .5 to 1. Past 85% one is added, so at 90% the speed is .95 + 1 = 1.95.
                    var percentage = (time - _initialTime) / _totalTime;
                    _animator.speed = Mathf.Lerp(MinWarningSpeed, MaxWarningSpeed, percentage);
                    if (percentage > .85f)
                        _animator.speed++;
                }
            }
        }
    }
}
