/*
 * Small static helpers: a random coin-flip and probability check, a wrapper that runs an action
 * and logs any exception instead of rethrowing, and a formatter that turns seconds into a
 * clock-style string.
 */
using System;
using UnityEngine;

namespace Assets.IOToolkit.Helpers
{
    public static class RandomHelpers
    {
        public static bool Get5050()
        {
            return GetProbability(0.5f);
        }

        public static bool GetProbability(float probability)
        {
            // Unity's float Range includes both ends, so a probability of 0 never returns true.
            return UnityEngine.Random.Range(0f, 1f) < probability;
        }
    }

    public static class Safe
    {
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class TimerHelpers
    {
        public static string TimeToPrettyString(float seconds)
        {
            var time = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(seconds)));
            // Seconds are rounded up and negatives clamp to 0; 3725.2 gives 3726, shown as
            // "1:02:06", while 65 gives "01:05".
            return time.TotalHours >= 1 ? (int)time.TotalHours + time.ToString(@"\:mm\:ss") : time.ToString(@"mm\:ss");
        }
    }
}
