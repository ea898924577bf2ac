/*
 * Forwards session, screen and event calls to the assigned GoogleAnalyticsV4 component. It opens a
 * session in Start and closes it when the application quits, so googleAnalytics must be set before
 * Start runs.
 */
using UnityEngine;

namespace SylaVio
{
    public class GAGameAnalyticHandler : MonoBehaviour, GameAnalyticHandler
    {
        public GoogleAnalyticsV4 googleAnalytics;

        void Start()
        {
            StartSession();
        }

        void OnApplicationQuit()
        {
            EndSession();
        }

        public void StartSession()
        {
            googleAnalytics.StartSession();
        }

        public void EndSession()
        {
            googleAnalytics.StopSession();
        }

        public void LogScreen(string screenName)
        {
            googleAnalytics.LogScreen(screenName);
        }

        public void LogEvent(string category, string action, string description, long value)
        {
            googleAnalytics.LogEvent(category, action, description, value);
        }
    }
}
