// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics is not reachable here): logs each custom event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only logs here; Unity sends the event and returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + eventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
