// Stand-in for AdMob (GoogleMobileAds.Api): no network. A load serves an ad, a show prints it and
// uses it up; a rewarded show raises OnAdRewarded.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new ();
    }

    public enum AdPosition { Top }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build () => new ();
        }
    }

    public class Reward { }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;

        public BannerView (string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;

        public void LoadAd (AdRequest request) => loaded = true;

        public void Show ()
        {
            if (loaded) Console.WriteLine ("AdMob: banner shown " + adUnitId);
        }

        public void Hide () => Console.WriteLine ("AdMob: banner hidden " + adUnitId);
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd (string adUnitId) => this.adUnitId = adUnitId;

        /// <summary>
        /// Loading succeeds at once here, as does RewardBasedVideoAd.LoadAd, while the SDK loads
        /// over the network, asynchronously, and may fail.
        /// </summary>
        public void LoadAd (AdRequest request) => loaded = true;

        public bool IsLoaded () => loaded;

        public void Show ()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine ("AdMob: showing " + adUnitId);
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new ();
        public event EventHandler<Reward> OnAdRewarded;
        string adUnitId;

        public void LoadAd (AdRequest request, string adUnitId) => this.adUnitId = adUnitId;

        public bool IsLoaded () => adUnitId != null;

        public void Show ()
        {
            if (adUnitId == null) return;
            Console.WriteLine ("AdMob: showing " + adUnitId);
            adUnitId = null;
            OnAdRewarded?.Invoke (this, new Reward ());
        }
    }
}
