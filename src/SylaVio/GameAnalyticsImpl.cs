/*
 * Fans each screen view or event out to every added handler, in the order they were added. A
 * handler added twice receives each call twice, and events go out with an empty description and a
 * value of 0.
 */
using System.Collections.Generic;

namespace SylaVio
{
    public class GameAnalyticsImpl : GameAnalytics
    {
        private List<GameAnalyticHandler> handlers = new List<GameAnalyticHandler>();

        public void AddHandler(GameAnalyticHandler handler)
        {
            handlers.Add(handler);
        }

        public void LogScreen(string screenName)
        {
            foreach (GameAnalyticHandler handler in handlers)
                handler.LogScreen(screenName);
        }

        public void LogEvent(string category, string action)
        {
            foreach (GameAnalyticHandler handler in handlers)
                handler.LogEvent(category, action, string.Empty, 0);
        }
    }
}
