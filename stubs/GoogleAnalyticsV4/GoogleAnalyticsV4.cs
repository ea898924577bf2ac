// Stand-in for the Google Analytics V4 client: only the members this game calls; prints each hit.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("GA: session start");
    }

    public void StopSession()
    {
        Debug.Log("GA: session stop");
    }

    public void LogScreen(string title)
    {
        Debug.Log("GA: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
