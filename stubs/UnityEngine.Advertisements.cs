// Stand-in for Unity's video ads (UnityEngine.Advertisements): no ad network is reached. Ads are
// ready once initialized, and a shown ad ends Finished; shown placements are kept for tests.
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
        static bool initialized;
        public static readonly List<string> shown = new List<string>();
        public static bool isSupported => true;
        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset()
        {
            initialized = false;
            shown.Clear();
        }
    }
}
