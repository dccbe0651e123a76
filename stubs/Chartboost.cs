// Stand-in for Chartboost (ChartboostSDK): no network. A cache call serves an ad at that location, a
// show prints it and uses it up; a rewarded show raises didCompleteRewardedVideo.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new ("Default"), GameScreen = new ("Game Screen");
        readonly string name;

        CBLocation (string name) => this.name = name;

        public static CBLocation locationFromName (string name) => new (name);

        public override string ToString () => name;
    }

    public static class Chartboost
    {
        static readonly HashSet<string> interstitials = new (), rewardedVideos = new ();

        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void CreateWithAppId (string appId, string appSignature) => Console.WriteLine ("Chartboost: started " + appId);

        public static void cacheInterstitial (CBLocation location) => interstitials.Add (location.ToString ());

        public static void cacheRewardedVideo (CBLocation location) => rewardedVideos.Add (location.ToString ());

        /// Ads here are cached by the game's own cache calls only.
        public static void setAutoCacheAds (bool autoCacheAds) { }

        public static bool hasInterstitial (CBLocation location) => interstitials.Contains (location.ToString ());

        public static bool hasRewardedVideo (CBLocation location) => rewardedVideos.Contains (location.ToString ());

        public static void showInterstitial (CBLocation location)
        {
            if (interstitials.Remove (location.ToString ())) Console.WriteLine ("Chartboost: interstitial " + location);
        }

        public static void showRewardedVideo (CBLocation location)
        {
            if (!rewardedVideos.Remove (location.ToString ())) return;
            Console.WriteLine ("Chartboost: rewarded video " + location);
            didCompleteRewardedVideo?.Invoke (location, 0);
        }
    }
}
