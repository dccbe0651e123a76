using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using ChartboostSDK;
using AppTrackerUnitySDK;
using UnityEngine.Advertisements;
using KHD;

/// <summary>
/// Persistent ad manager that tries networks in a fixed priority order. showInterstitialAd,
/// showStaticInterstitial and showBannerAd do nothing once PlayerPrefs "inAppPurchased" is 1.
/// </summary>
public class AdsInappManager : MonoBehaviour {

	private static AdsInappManager instance =  null;
	private string unityAdsID, chartboostAppID, chartboostAppSignature ,leadboltAPIKey;

	/// <summary>
	/// Set by the Leadbolt show helpers so onMediaFinished can tell a rewarded view from a plain
	/// one.
	/// </summary>
	private bool itWasRewardedVideo;

	private string admobBannerId, admobStaticInterstitialId, admobVideoInterstitialId, admobRewardedVideoId;
	private BannerView admobBannerView;
	private InterstitialAd admobVideoInterstitial, admobStaticInterstitial;
	private RewardBasedVideoAd admobRewardedVideo;

	private string adcolonyAppid, adcolonyInterstitialZoneId;
	/// <summary>
	/// Written only by the AdColony callbacks registered in initializeAds; the SDK is never queried
	/// directly.
	/// </summary>
	bool isAdcolonyInterstitialAvailable;
	private AdColony.InterstitialAd Ad;



	/// <summary>
	/// Checked in the order BraviTix, QuaviZa, MineRex by showMoreApps and ShowPrivacyPolicy. Only
	/// the first one set counts, and nothing opens if none is set.
	/// </summary>
	[Header("Android Settings")]
	public bool BraviTix;
	public bool QuaviZa;
	public bool MineRex;
	public string flurryID = string.Empty;


	// ------------------------------- Instialization of Ad Manager ------------------------------- //

	void Awake(){
		// A copy arriving with a reloaded scene destroys itself before its Start runs, so SDKs and
		// callbacks are set up once per session.
		if(instance){
			DestroyImmediate(gameObject); 
			return;
		}else{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable(){
		// Added in OnEnable and removed in OnDisable, so a disabled or destroyed manager gets no
		// Chartboost reward callback.
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;  
	}
	void OnDisable(){
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;  
	}

	void OnDestroy(){
		// Manage the singleton
		if (instance == this)
			instance = null;
	}

	// Use this for initialization
	void Start () {
		initializeID ();

		// Analytics run only when a Flurry ID is set in the inspector; logEvent uses the same
		// check.
		if (flurryID != string.Empty) {

			FlurryAnalytics.Instance.SetDebugLogEnabled (false);
			FlurryAnalytics.Instance.StartSession (flurryID, flurryID, true);
		}
			

	}


	// ------------------------------- Ad IDs needs to be changed by you with your own Ad IDs here ------------------------------- //

	private void initializeID(){

		// No need to initialize Ads If purchased
		if(PlayerPrefs.GetInt("inAppPurchased") == 1){
			// This return also skips initializeAds, so no SDK starts and the AdMob ad objects stay
			// null for the session.
			return;
		}

		//Unity Ads 
		unityAdsID = "YOUR_UNITY_ADS_GAME_ID";


		//Chartboost Ads 
		chartboostAppID =  "YOUR_CHARTBOOST_APP_ID";
		chartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";


		//Leadbolt Ads
		leadboltAPIKey = "YOUR_LEADBOLT_API_KEY";


		//Admob Ads;
		admobBannerId = "YOUR_ADMOB_BANNER_ID"; //   Type Banner_320x50		
		admobRewardedVideoId = "YOUR_ADMOB_REWARDED_VIDEO_ID" ;   //    Type Rewarded video 
		admobStaticInterstitialId = "YOUR_ADMOB_STATIC_INTERSTITIAL_ID"; // Type  Static interstitial 		
		admobVideoInterstitialId = "YOUR_ADMOB_VIDEO_INTERSTITIAL_ID"; // Type  Video interstitial 		

		// Adcolony Ads
		adcolonyAppid="YOUR_ADCOLONY_APP_ID";
		adcolonyInterstitialZoneId="YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";

		// Called from here so the purchase check above also gates SDK startup.
		StartCoroutine (initializeAds ());

	}

	// Initializations of all the ad sdks after a short delay
	private	 IEnumerator initializeAds(){
		// Waits 0.03 s, about one or two frames at 30–60 fps, before touching any SDK.
		yield return new WaitForSeconds (0.03f);



		//Unity Ads
		if (Advertisement.isSupported) {
			// The second argument turns test mode off.
			Advertisement.Initialize (unityAdsID, false);
		}


		//Chartboost Ads
		Chartboost.CreateWithAppId (chartboostAppID, chartboostAppSignature);
		// Each location cached here must match the one used by the later has/show calls: Default,
		// GameScreen and "cross_promotion".
		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.locationFromName("cross_promotion"));
		Chartboost.cacheInterstitial (CBLocation.GameScreen);
		Chartboost.setAutoCacheAds (true);



		//Leadbolt Ads
		AppTrackerAndroid.startSession(leadboltAPIKey, true);
		// "inapp" backs the static Leadbolt slot and "video" backs the rewarded one.
		AppTrackerAndroid.loadModuleToCache ("inapp");
		AppTrackerAndroid.loadModuleToCache ("video");
		AppTrackerAndroid.onMediaFinishedEvent += onMediaFinished;


		//Admob Ads
		fetchAdmobBannerAd ();
		fetchAdmobStaticInterstitial ();
		fetchAdmobVideoInterstitial ();
		fetchAdmobRewardedVideo ();


		// Adcolony Ads 
		AdColony.Ads.OnConfigurationCompleted += (List<AdColony.Zone> zones_) =>
		{
		};


		// The received ad is kept in Ad for showAdColonyVideoAd, and the flag marks it as
		// showable.
		AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad_ ) =>
		{
			Ad = ad_;
			isAdcolonyInterstitialAvailable = true;

		};

		AdColony.Ads.OnRequestInterstitialFailed += () =>
		{
			isAdcolonyInterstitialAvailable = false;

		};

		// Opening clears the flag, and closing clears it unless a newer ad arrived meanwhile.
		// showAdColonyVideoAd has already requested the next ad, and OnRequestInterstitial sets the
		// flag again when it arrives.
		AdColony.Ads.OnOpened += (AdColony.InterstitialAd ad_) =>
		{
			isAdcolonyInterstitialAvailable = false;

		};

		AdColony.Ads.OnClosed += (AdColony.InterstitialAd ad_) =>
		{
			if (Ad == ad_)
				isAdcolonyInterstitialAvailable = false;

		};

		AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad_) =>
		{
			Ad = null;
			isAdcolonyInterstitialAvailable = false;
			cacheAdColonyInterstitialAd ();

		};


		AdColony.AppOptions app_options = new AdColony.AppOptions ();
		app_options.UserId = "foo";
		app_options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;


		//  ZoneIds for the game
		string[] zoneIDs = {adcolonyInterstitialZoneId};
		// Only the one interstitial zone is configured; cacheAdColonyInterstitialAd requests from
		// the same zone ID.
		AdColony.Ads.Configure(adcolonyAppid, app_options,zoneIDs );

		cacheAdColonyInterstitialAd ();


	}



	// ------------------------------- Checking For Rewarded Ad Availbility and Showing Rewarded Ads ------------------------------- //

	// Should function be called for giving Reward to user . Continue game or so ..
	private void userCompletedRewardedVideo(){
	}

	/// <summary>
	/// Shows at most one ad per call. If no video source is ready and no static source is either,
	/// nothing is shown.
	/// </summary>
	public void showInterstitialAd(){

		// No need to show ads if user purchased no_ads
		if(PlayerPrefs.GetInt("inAppPurchased") == 1){
			return;
		}



		//Check Unity ads First
		if (isUnityVideoAvailable ()) {
			showUnityVideoAd ();
		}

		//Check chartboost ads Secodond
		else if (isChartboostVideoAvailable ()) {
			showChartboostVideo ();
		}

		//Check Adcolony ads third
		else if (isAdColonyVideoAvailable ()) {
			showAdColonyVideoAd ();
		}

		//Check admob ads fourth
		else if (isAdmobVideoInterstitialAvailable ()) {
			showAdmobVideoInterstitial ();
		}

		else {
			//If no video ad is available then show static interstitial
			showStaticInterstitial ();
		}

	}

	/// <summary>
	/// Static fallback chain; it shows nothing when all four sources report unavailable.
	/// </summary>
	private void showStaticInterstitial(){
		// No need to show ads if user purchased no_ads
		if(PlayerPrefs.GetInt("inAppPurchased") == 1){
			return;
		}


		//Check chartboost static ads first
		if (isChartboostInterstitialAvailable ()) {
			showChartboostInterstitial ();
		}	

		//Check leadbolt static ads second
		else if (isLeadboltVideoAvailable ()) {
			showLeadboltVideo ();
		} 	

		//Check admob static ads third
		else if (isAdmobStaticInterstitialAvailable ()) {
			showAdmobStaticInterstitial ();
		} 

		//Show Chartboost cross promotion last
		else if (isChartboostCrossPromotionAvailable ()) {
			showChartboostCrossPromotion ();
		}
	}


	/// <summary>
	/// Checks the same four sources as showRewardedVideo, so a true result means that call would
	/// show something at this moment.
	/// </summary>
	public bool isRewardedVideoAvailable(){
		//Play Shop button should be shown only if unity, leadbolt, chartboost or admob rewarded video is available

		if (isChartboostRewardedVideoAvailable () || isUnityRewardedVideoAvailable () || isLeadboltRewardedVideoAvailable ()|| isAdmobRewardedVideoAvailable()) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Unlike the interstitial path, this does not check the purchase flag.
	/// </summary>
	public void showRewardedVideo(){

		//Check chartboost rewarded ads first						
		if (isChartboostRewardedVideoAvailable ()) {
			showChartboostRewardedVideo ();			
		} 

		//Check Unity rewarded ads second
		else if (isUnityRewardedVideoAvailable ()) {			
			showUnityRewardedVideo ();
		}

		//Check leadbolt rewarded ads third
		else if (isLeadboltRewardedVideoAvailable ()) {
			showLeadboltRewardedVideo ();
		}

		//Check admob rewarded ads fourth
		else if (isAdmobRewardedVideoAvailable ()) {
			showAdmobRewardedVideo ();
		}
	}

	// ------------------------------- All Individual Ad Functions Which is Called using wrapper ------------------------------- //

	// Unity Functions
	private bool isUnityVideoAvailable(){
		// "video" and "rewardedVideo" must match placement IDs configured for the Unity Ads game.
		return Advertisement.IsReady ("video");
	}
	private bool isUnityRewardedVideoAvailable(){
		return Advertisement.IsReady("rewardedVideo");
	}
	private void showUnityVideoAd(){
		Advertisement.Show("video");
	}
	/// <summary>
	/// Only the rewarded placement gets a result callback; the result of the plain video is
	/// ignored.
	/// </summary>
	private void showUnityRewardedVideo(){
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		Advertisement.Show ("rewardedVideo", options);

	}

	/// <summary>
	/// Only Finished grants the reward; skipped or failed views give nothing.
	/// </summary>
	private void HandleShowResult(ShowResult result){
		switch (result) {
		case ShowResult.Finished:
			//Show reward to user
			Debug.Log ("Video completed. User rewarded ");
			userCompletedRewardedVideo ();
			break;
		case ShowResult.Skipped:
			Debug.LogWarning ("Video was skipped.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("Video failed to show.");
			break;
		}
	}



	//Chart boost Functions
	private bool isChartboostVideoAvailable(){
		return Chartboost.hasInterstitial(CBLocation.GameScreen);
	}
	private bool isChartboostRewardedVideoAvailable(){
		return Chartboost.hasRewardedVideo(CBLocation.Default);
	}
	private bool isChartboostInterstitialAvailable(){
		return Chartboost.hasInterstitial(CBLocation.Default);
	}
	private bool isChartboostCrossPromotionAvailable(){
		return Chartboost.hasInterstitial(CBLocation.locationFromName("cross_promotion"));
	}

	/// <summary>
	/// Re-caches right after showing so the location has an ad ready for the next call.
	/// </summary>
	private void showChartboostVideo(){
		Chartboost.showInterstitial(CBLocation.GameScreen);
		Chartboost.cacheInterstitial(CBLocation.GameScreen);
	}
	private void showChartboostRewardedVideo(){
		Chartboost.showRewardedVideo(CBLocation.Default);
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}
	private void showChartboostInterstitial(){
		Chartboost.showInterstitial(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	private void showChartboostCrossPromotion(){
		Chartboost.showInterstitial(CBLocation.locationFromName("cross_promotion"));
		Chartboost.cacheInterstitial(CBLocation.locationFromName("cross_promotion"));
	}
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		//Show reward to user
		userCompletedRewardedVideo ();


	} 


	// Leadbolt  Functions


	private bool isLeadboltVideoAvailable(){
		return AppTrackerAndroid.isAdReady ("inapp");
	}
	private bool isLeadboltRewardedVideoAvailable(){
		return AppTrackerAndroid.isAdReady ("video");
	}
	/// <summary>
	/// The flag must be set before loadModule so the finish callback knows which kind was shown.
	/// loadModuleToCache prepares the next ad.
	/// </summary>
	private void showLeadboltVideo(){
		itWasRewardedVideo = false;
		AppTrackerAndroid.loadModule ("inapp");
		AppTrackerAndroid.loadModuleToCache ("inapp");
	}  

	private void showLeadboltRewardedVideo(){
		itWasRewardedVideo = true;
		AppTrackerAndroid.loadModule ("video");
		AppTrackerAndroid.loadModuleToCache ("video");
	}

	/// <summary>
	/// A reward needs both a completed view and the rewarded flag. Clearing the flag lets one view
	/// reward only once.
	/// </summary>
	private  void onMediaFinished (bool viewCompleted) {
		if (viewCompleted) {		
			//Show reward to user
			if (itWasRewardedVideo) {
				itWasRewardedVideo = false;
				userCompletedRewardedVideo ();
			}
		} else {
		

		}

	}


	// Admob Ads
	private void fetchAdmobBannerAd(){
		// No need to show ads if user purchased no_ads
		if (PlayerPrefs.GetInt ("inAppPurchased") == 1) {
			return;
		}

		// 320x50 banner at the top of the screen, shown as soon as it is requested.
		admobBannerView = new BannerView(admobBannerId,  AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		admobBannerView.LoadAd (request);
		admobBannerView.Show ();

	}

	private void fetchAdmobVideoInterstitial(){
		// An InterstitialAd object is single-use, so the show helpers build a fresh one after
		// every show.
		admobVideoInterstitial = new InterstitialAd(admobVideoInterstitialId);
		AdRequest request = new AdRequest.Builder().Build();
		admobVideoInterstitial.LoadAd (request);

	}
	private void fetchAdmobStaticInterstitial(){
		admobStaticInterstitial = new InterstitialAd(admobStaticInterstitialId);
		AdRequest request = new AdRequest.Builder().Build();
		admobStaticInterstitial.LoadAd (request);

	}
	private void fetchAdmobRewardedVideo(){
		// RewardBasedVideoAd.Instance is a singleton, so each fetch reloads the same object and
		// keeps one reward handler on it.
		admobRewardedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder().Build();
		admobRewardedVideo.LoadAd (request,admobRewardedVideoId);
		admobRewardedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
		admobRewardedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
	}

	private bool isAdmobRewardedVideoAvailable(){
		return admobRewardedVideo != null && admobRewardedVideo.IsLoaded();
	}
	private bool isAdmobVideoInterstitialAvailable(){
		return admobVideoInterstitial.IsLoaded();
	}
	private bool isAdmobStaticInterstitialAvailable(){
		return admobStaticInterstitial.IsLoaded();
	}

	/// <summary>
	/// Shows, then immediately replaces the used object with a newly loaded one.
	/// </summary>
	private void showAdmobStaticInterstitial(){
		admobStaticInterstitial.Show ();	
		fetchAdmobStaticInterstitial ();
	}

	private void showAdmobVideoInterstitial(){
		admobVideoInterstitial.Show ();
		fetchAdmobVideoInterstitial ();
	}

	private void showAdmobRewardedVideo(){
		admobRewardedVideo.Show();
		fetchAdmobRewardedVideo ();
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		//Show reward to user
		userCompletedRewardedVideo ();
	}

	/// <summary>
	/// The banner is null when the purchase check skipped its creation.
	/// </summary>
	public void hideBannerAd(){
		if (admobBannerView == null) {
			return;
		}
		admobBannerView.Hide ();
	}

	public void showBannerAd(){
		// No need to show ads if user purchased no_ads
		if (PlayerPrefs.GetInt ("inAppPurchased") == 1) {
			return;
		}
		
		admobBannerView.Show ();
	}



	// Adcolony Ads

	private void cacheAdColonyInterstitialAd(){
		AdColony.AdOptions ad_options = new AdColony.AdOptions ();
		// Both popups are off so the interstitial opens directly.
		ad_options.ShowPrePopup = false;
		ad_options.ShowPostPopup = false;
		AdColony.Ads.RequestInterstitialAd (adcolonyInterstitialZoneId, ad_options);

	}
	public bool isAdColonyVideoAvailable(){
		return isAdcolonyInterstitialAvailable;
	}
	public void showAdColonyVideoAd(){
		// Shows the ad stored by OnRequestInterstitial, then requests the next one at once.
		AdColony.Ads.ShowAd(Ad);
		cacheAdColonyInterstitialAd ();

	}

	// ------------------------------- Ads partner apps links and More Games ------------------------------- //

	public void showMoreApps(){
		//Go to the first publisher's Play Store account
		if(BraviTix){
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID_1");
		}
		//Go to the second publisher's Play Store account
		else if (QuaviZa) {
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID_2");
		}
		//Go to the third publisher's Play Store account
		else if (MineRex){
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID_3");
		}


	}

	// ------------------------------- Rate us link ------------------------------- //
	public void showRateUs(){
		Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
	}

	public void ShowPrivacyPolicy(){
		//Go to the first publisher's privacy link
		if(BraviTix){
			Application.OpenURL ("http://www.publisher-one.example/privacy");
		}
		//Go to the second publisher's privacy link
		else if (QuaviZa) {
			Application.OpenURL ("http://www.publisher-two.example/privacy/");
		}
		//Go to the third publisher's privacy link
		else if (MineRex){
			Application.OpenURL ("http://www.publisher-three.example/privacy/");
		}
	}
	/// <summary>
	/// No-op without a Flurry ID, matching the session start in Start.
	/// </summary>
	public void logEvent(string e){

		if (flurryID == string.Empty) {
			return;
		}

		FlurryAnalytics.Instance.LogEvent (e);
	}

}
