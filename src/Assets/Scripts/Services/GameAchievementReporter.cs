/*
 * Shows unlock messages one at a time in a text field. Messages are queued, and Update shows the
 * next one for ShowTime seconds of unscaled time, then clears the text when the queue is empty.
 * Instance points at the most recently awakened reporter.
 */
using System.Collections.Generic;
using Assets.IOToolkit.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class GameAchievementReporter : IoView
    {
        public static GameAchievementReporter Instance { get; private set; }

        public TextMeshProUGUI Text;
        public float ShowTime = 2f;

        private readonly Queue<string> _messages = new Queue<string>();
        private float _hideTime;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void ReportAchievement(IGameMilestone achievement)
        {
            ReportUnlock(achievement.GetAchievementName());
        }

        public void ReportUnlock(string message)
        {
            Debug.Log("GameAchievementReporter: " + message);
            _messages.Enqueue(message);
        }

        private void Update()
        {
            // While a message is on screen nothing changes, so queued messages wait their turn.
            if (Time.unscaledTime < _hideTime)
            {
                return;
            }

            if (_messages.Count == 0)
            {
                Text.text = string.Empty;
                return;
            }

            Text.text = _messages.Dequeue();
            _hideTime = Time.unscaledTime + ShowTime;
        }
    }
}
