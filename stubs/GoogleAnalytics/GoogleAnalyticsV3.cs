// Stand-in for Google Analytics (GoogleAnalyticsV3): a scene component that sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession()
    {
    }

    public void LogScreen(string title)
    {
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
    }
}
