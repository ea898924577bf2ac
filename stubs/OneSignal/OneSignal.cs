// Stand-in for the OneSignal push SDK: only the members this game calls; no push service here.
using UnityEngine;

public class OSNotificationOpenedResult
{
}

public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    static LOG_LEVEL logLevel = LOG_LEVEL.WARN;

    public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel)
    {
        logLevel = inLogLevel;
    }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder(appID);
    }

    public class UnityBuilder
    {
        readonly string appID;

        internal UnityBuilder(string appID)
        {
            this.appID = appID;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            // The delegate is discarded, whereas the real SDK invokes it when a notification is
            // opened.
            return this;
        }

        public void EndInit()
        {
            if (logLevel >= LOG_LEVEL.INFO)
                Debug.Log("OneSignal: initialised " + appID);
        }
    }
}
