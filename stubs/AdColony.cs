// Stand-in for AdColony (AdColony): no network. A request is answered with OnRequestInterstitial;
// a show prints the zone between OnOpened and OnClosed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationAll }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup, ShowPostPopup;
    }

    public class Zone { }

    public class InterstitialAd
    {
        internal string zoneId;
    }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial, OnOpened, OnClosed, OnExpiring;
        public static event Action OnRequestInterstitialFailed;

        public static void Configure (string appId, AppOptions appOptions, string[] zoneIds)
        {
            Console.WriteLine ("AdColony: configured " + appId);
            OnConfigurationCompleted?.Invoke (zoneIds.Select (z => new Zone ()).ToList ());
        }

        /// <summary>
        /// Every request succeeds at once here, unlike the SDK, which answers after a network fetch
        /// and may raise OnRequestInterstitialFailed instead.
        /// </summary>
        public static void RequestInterstitialAd (string zoneId, AdOptions adOptions) => OnRequestInterstitial?.Invoke (new InterstitialAd { zoneId = zoneId });

        public static void ShowAd (InterstitialAd ad)
        {
            OnOpened?.Invoke (ad);
            Console.WriteLine ("AdColony: showing " + ad.zoneId);
            OnClosed?.Invoke (ad);
        }
    }
}
