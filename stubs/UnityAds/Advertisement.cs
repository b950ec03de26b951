// Stand-in for the Unity Ads SDK: ready once initialized; Show reports at once that the ad was watched to its end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static readonly List<string> shown = new List<string>();

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache;
        public static bool isInitialized { get; private set; }
        public static bool testMode { get; private set; }
        public static string appId { get; private set; }

        /// <summary>Zone ids of the ads shown so far (null for the default zone). For tests.</summary>
        public static IReadOnlyList<string> ShownZones { get { return shown; } }
        public static int ShownCount { get { return shown.Count; } }

        public static void Initialize(string appId, bool testMode)
        {
            Advertisement.appId = appId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady() { return isInitialized; }
        public static bool IsReady(string zoneId) { return isInitialized; }

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            if (isInitialized) shown.Add(zoneId);
            if (options != null && options.resultCallback != null)
                options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }

        /// <summary>For tests: forget the ads shown, keep the initialization.</summary>
        public static void ClearShown() { shown.Clear(); }

        /// <summary>For tests: back to not initialized, nothing shown.</summary>
        public static void Reset()
        {
            shown.Clear();
            isInitialized = false;
            allowPrecache = false;
            testMode = false;
            appId = null;
        }
    }
}
