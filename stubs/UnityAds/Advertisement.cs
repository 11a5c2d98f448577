// Stand-in for Unity Ads (UnityEngine.Advertisements) and its helper: ads are not initialised and
// not ready, unless a test's own call to Advertisement.SetReadyForTest makes one ad ready.
using System;
using Assets.UnityAds.Scripts;

namespace Assets.UnityAds.Scripts
{
    /// <summary>How a shown ad ended; given both to the SDK callback and to the game's handlers.</summary>
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }
}

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static ShowResult? _resultForTest;

        internal static bool HasAdForTest
        {
            get { return _resultForTest.HasValue; }
        }

        public static bool isReady(string zoneId)
        {
            return _resultForTest.HasValue;
        }

        /// <summary>
        /// Shows the ready ad, if any, and calls options.resultCallback with the result the test
        /// gave; with no ready ad the callback gets Failed. Either way the ad is used up.
        /// </summary>
        public static void Show(string zoneId, ShowOptions options)
        {
            var result = _resultForTest ?? ShowResult.Failed;
            _resultForTest = null;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        /// <summary>
        /// For tests only: initialises ads and makes one ad ready in every zone; the next Show
        /// ends with the given result and uses the ad up.
        /// </summary>
        public static void SetReadyForTest(ShowResult result)
        {
            _resultForTest = result;
        }
    }
}

/// <summary>The game's ads helper: reports what Advertisement reports.</summary>
public static class UnityAdsHelper
{
    public static bool isInitialized
    {
        get { return UnityEngine.Advertisements.Advertisement.HasAdForTest; }
    }

    public static bool isReady(string zoneId)
    {
        return UnityEngine.Advertisements.Advertisement.isReady(zoneId);
    }
}
