/*
 * Wraps a GoogleAnalyticsV3 instance found in the scene: every public call first locates it
 * through PrepareAnalyticsSystem, and is skipped with only a warning when none exists.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class AnalyticsSystem : MonoBehaviour
    {
        private GoogleAnalyticsV3 _googleAnalytics = null;

        public void StartSession()
        {
            if (PrepareAnalyticsSystem())
            {
                _googleAnalytics.StartSession();
            }
        }

        public void LogScreen(string screen)
        {
            if (PrepareAnalyticsSystem())
            {
                _googleAnalytics.LogScreen(screen);
            }
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value = 1)
        {
            if (PrepareAnalyticsSystem())
            {
                _googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
            }
        }

        /// <summary>
        /// Searches the scene only while the cached reference is null, so once found the tracker is
        /// reused; while it is absent, every call repeats the search and logs the warning again.
        /// </summary>
        private bool PrepareAnalyticsSystem()
        {
            if (_googleAnalytics == null)
            {
                _googleAnalytics = FindObjectOfType<GoogleAnalyticsV3>();
            }
            if (_googleAnalytics == null)
            {
                Debug.LogWarning("Analytics System Not Found");
            }
            return _googleAnalytics != null;
        }
    }
}
