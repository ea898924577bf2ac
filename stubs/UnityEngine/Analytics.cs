// Stand-in for the Unity engine: UnityEngine.Analytics (prints each event). Renders nothing; runs scripts frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string parameters = eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Console.Out.WriteLine("Analytics: " + customEventName + parameters);
            return AnalyticsResult.Ok;
        }
    }
}
