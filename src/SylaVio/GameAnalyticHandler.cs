/*
 * One analytics backend: session start and end, screen views, and categorized events with a value.
 */
namespace SylaVio
{
    public interface GameAnalyticHandler
    {
        void StartSession();
        void EndSession();
        void LogScreen(string screenName);
        void LogEvent(string category, string action, string description, long value);
    }
}
