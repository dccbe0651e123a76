// Stand-in for Unity Ads (UnityEngine.Advertisements): no network. Once initialized, a placement is
// ready until it is shown; a show prints the placement and reports Finished to its result callback.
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
        static readonly HashSet<string> shown = new ();

        public static bool isSupported => true;

        public static void Initialize (string gameId, bool testMode)
        {
            initialized = true;
            shown.Clear ();
            Console.WriteLine ("Unity Ads: initialized " + gameId);
        }

        public static bool IsReady (string placementId) => initialized && !shown.Contains (placementId);

        public static void Show (string placementId) => Show (placementId, null);

        public static void Show (string placementId, ShowOptions options)
        {
            if (!IsReady (placementId)) return;
            shown.Add (placementId);
            Console.WriteLine ("Unity Ads: showing " + placementId);
            options?.resultCallback?.Invoke (ShowResult.Finished);
        }
    }
}
