// Stand-in for Flurry analytics (KHD.FlurryAnalytics): no network; prints what it is asked.
using System;

namespace KHD
{
    public class FlurryAnalytics
    {
        public static readonly FlurryAnalytics Instance = new ();

        public void SetDebugLogEnabled (bool enabled) => Console.WriteLine ("Flurry: debug log " + enabled);

        public void StartSession (string androidApiKey, string iosApiKey, bool sendErrorsToFlurry) => Console.WriteLine ("Flurry: session " + androidApiKey);

        public void LogEvent (string eventName) => Console.WriteLine ("Flurry: event " + eventName);
    }
}
