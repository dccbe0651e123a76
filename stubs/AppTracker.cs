// Stand-in for Leadbolt (AppTrackerUnitySDK): no network. loadModuleToCache serves an ad for that
// placement, loadModule prints it, uses it up and raises onMediaFinishedEvent as a completed view.
using System;
using System.Collections.Generic;

namespace AppTrackerUnitySDK
{
    public static class AppTrackerAndroid
    {
        static readonly HashSet<string> cached = new ();

        public static event Action<bool> onMediaFinishedEvent;

        public static void startSession (string apiKey, bool registerPush) => Console.WriteLine ("Leadbolt: started " + apiKey);

        public static void loadModuleToCache (string placement) => cached.Add (placement);

        public static bool isAdReady (string placement) => cached.Contains (placement);

        public static void loadModule (string placement)
        {
            if (!cached.Remove (placement)) return;
            Console.WriteLine ("Leadbolt: showing " + placement);
            onMediaFinishedEvent?.Invoke (true);
        }
    }
}
