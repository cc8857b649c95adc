/*
 * Radial countdown. StartClock sets a duration and a callback; Update fills the image and turns
 * the pointer from progress 0 to 1 over that span, then calls the callback when time runs out.
 * Pause and Resume turn _endTime into the remaining time and back, keeping the duration in
 * _savedTime.
 */
using Assets.IOToolkit.Views;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views.Components
{
    public class ClockView : IoView
    {
        public Image Fill;
        public GameObject Pointer;
        /// <summary>
        /// Running duration; zero means stopped or paused.
        /// </summary>
        float _time;
        /// <summary>
        /// Absolute end time while running, remaining seconds while paused.
        /// </summary>
        float _endTime;
        float _savedTime;
        Action _onComplete;
        public bool IsRunning
        {
            get
            {
                // A paused clock still counts as running.
                return _time != 0 || _savedTime != 0;
            }
        }
        public void RestartClock()
        {
            Pause();
            UpdateClock(0);
        }
        public void StartClock(float time, Action onComplete)
        {
            _onComplete = onComplete;
            _time = time;
            _endTime = Time.time + _time;
        }
        public void Pause()
        {
            _savedTime = _time;
            // Example: end 15, now 12, so _endTime becomes 3 seconds left, which Resume adds to
            // the new time.
            _endTime -= Time.time;
            _time = 0;
        }
        public void Resume()
        {
            _endTime = Time.time + _endTime;
            _time = _savedTime;
            _savedTime = 0;
        }
        private void Update()
        {
            if (_time == 0) return;
            if (Time.time > _endTime)
            {
                _time = 0;
                _savedTime = 0;
                UpdateClock(1f);
                _onComplete();
                return;
            }
            // Example: duration 10, end 15, now 12, so start is 5 and progress is (12-5)/10 = 0.7.
            float startTime = _endTime - _time;//current time - playedTime
            UpdateClock((Time.time - startTime) / (_endTime - startTime));
        }
        void UpdateClock(float progress)
        {
            Fill.fillAmount = progress;
            Pointer.transform.rotation = Quaternion.Euler(0, 0, -360 * progress);
        }
        /// <summary>
        /// Moves the end earlier by step seconds, shortening the time left.
        /// </summary>
        public void Step(float step)
        {
            _endTime -= step;
        }
    }
}
