/*
 * Drives the game end to end through Host. Each test launches it with Host.Start and feeds text
 * commands such as press, key, aim, fire, wait and show through Host.Run. It then checks scene
 * objects found by name, PlayerPrefs values, Engine.loadedLevel and the text written to the
 * console. Printed wraps every step, so a step returns only its own output and fails if that
 * output mentions an exception. The constructor sets the prefs path, captures the console and
 * wipes prefs, so each test starts as a first launch unless it stores keys before Launch.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// One short test a job of the game, typed through the host's scenes, then the rules that
/// the jobs rest on. Each starts from cleared PlayerPrefs in the temporary folder.
public class JobTests
{
    /// <summary>
    /// Three aim-and-fire pairs at three screen points, each firing for a tenth of a second; the
    /// win tests replay this on levels 1, 2 and 10 to bring the enemy count to zero.
    /// </summary>
    static readonly string[] killLevel = { "aim 515 360", "fire 0.1", "aim 640 422", "fire 0.1", "aim 765 360", "fire 0.1" };
    /// <summary>
    /// Console.SetOut is process-wide and every test writes into this one writer, which is why the
    /// assembly attribute turns off parallel test runs.
    /// </summary>
    readonly StringWriter console = new ();

    public JobTests ()
    {
        // The path is set before any PlayerPrefs call in this test, including the DeleteAll below.
        Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", Path.Combine (Path.GetTempPath (), "gunship-tests.prefs"));
        Console.SetOut (console);
        // After this wipe, Launch behaves as a first launch; tests that need other starting values
        // set and save them before calling Launch.
        PlayerPrefs.DeleteAll ();
    }

    /// What the action printed; the game threw nothing meanwhile.
    string Printed (Action action)
    {
        // The buffer only grows during a test, so its current length marks where this action's
        // output will begin.
        int from = console.GetStringBuilder ().Length;
        action ();
        // Slicing from the saved offset drops everything printed by earlier steps of the same
        // test.
        var printed = console.ToString () [from..];
        // Any output mentioning an exception fails the test here, even when the test itself only
        // checks scene state.
        Assert.DoesNotContain ("Exception", printed);
        return printed;
    }

    string Launch () => Printed (Host.Start);

    /// <summary>
    /// Commands run in the given order, and the output of all of them comes back as one string.
    /// </summary>
    string Run (params string[] commands) => Printed (() => Array.ForEach (commands, Host.Run));

    /// <summary>
    /// From the main menu this selects level 1, which loads scene 1; the final show moves
    /// Engine.loadedLevel on to 2, the playing scene.
    /// </summary>
    string PlayLevel1 () => Run ("press PlayPressed", "press SelectLevelNextButtonPressed", "show");

    static T Find<T> (string name) => GameObject.Find (name).GetComponent<T> ();

    static string TextOf (string name) => Find<Text> (name).text;

    [Fact]
    public void FirstLaunchStoresLocksAndTimesOnceAndManagersStaySingle ()
    {
        // A first launch writes level 1 open, levels 2 to 10 locked, and a time per level, for
        // example 300 for level 1 and 1600 for level 10.
        Launch ();
        Assert.Equal (0, PlayerPrefs.GetInt ("level1Locked"));
        for (int n = 2; n <= 10; n++) Assert.Equal (1, PlayerPrefs.GetInt ("level" + n + "Locked"));
        Assert.Equal (300f, PlayerPrefs.GetFloat ("level1Time"));
        Assert.Equal (1600f, PlayerPrefs.GetFloat ("level10Time"));
        // Level 2 is unlocked by hand so that the second launch shows it keeps stored values
        // instead of rewriting the defaults.
        PlayerPrefs.SetInt ("level2Locked", 0);
        PlayerPrefs.Save ();

        Launch ();
        Assert.Equal (0, PlayerPrefs.GetInt ("level2Locked"));
        Assert.Equal (300f, PlayerPrefs.GetFloat ("level1Time"));
        // A trip into a level and back reloads scene 0; the single-instance checks then show the
        // long-lived managers were not created twice.
        PlayLevel1 ();
        Run ("press MainMenuClicked");
        Assert.Equal (0, Engine.loadedLevel);
        Assert.Single (UnityEngine.Object.FindObjectsOfType<GlobalGameObject> ());
        Assert.Single (UnityEngine.Object.FindObjectsOfType<AdsInappManager> ());
        Assert.Single (UnityEngine.Object.FindObjectsOfType<MusicManager> ());
        Assert.Single (UnityEngine.Object.FindObjectsOfType<SoundManager> ());
    }

    [Fact]
    public void MainMenuButtonsAndQuitPopup ()
    {
        Launch ();
        // Escape on the main menu opens the quit popup; on level select (further down) it does
        // not.
        Run ("key escape");
        Assert.NotNull (GameObject.Find ("QuitPopUp"));
        Run ("press closePopUpClicked");
        Assert.Null (GameObject.Find ("QuitPopUp"));
        Assert.Contains ("Open URL: https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID_1", Run ("press MoreGamesPressed"));
        Assert.Contains ("Open URL: market://details?id=com.example.gunship", Run ("press RateUsPressed"));
        Assert.Contains ("Open URL: http://www.publisher-one.example/privacy", Run ("press PrivacyClick"));

        var played = Run ("press PlayPressed");
        Assert.Null (GameObject.Find ("MainMenu"));
        Assert.NotNull (GameObject.Find ("SelectLevel"));
        Assert.Contains ("CrossPromotion: icon hidden", played);
        Assert.Contains ("Unity Ads: showing video", played);
        Assert.Contains ("Audio: playing Click", played);
        Run ("key escape");
        Assert.Null (GameObject.Find ("QuitPopUp"));

        Assert.Contains ("CrossPromotion: icon shown", Run ("press SelectLevelBackPressed"));
        Assert.NotNull (GameObject.Find ("MainMenu"));
        Run ("key escape", "press quitClicked");
        Assert.True (Engine.quit);
    }

    [Fact]
    public void LevelSelectStepsWithinTenLevelsAndPlaysOnlyOpenOnes ()
    {
        Launch ();
        Run ("press PlayPressed");
        // The first level has no previous arrow; stepping forward once brings it back.
        Assert.Null (GameObject.Find ("PreviousArrow"));
        Run ("press SelectLevelNextArrowPressed");
        Assert.Equal ("LEVEL: 2", TextOf ("LevelNumber"));
        Assert.Equal ("Level2", Find<Image> ("LevelImage").sprite.name);
        Assert.Equal ("LOCKED", TextOf ("LockStatus"));
        Assert.NotNull (GameObject.Find ("PreviousArrow"));
        Run ("press SelectLevelNextButtonPressed");
        Assert.Equal ("Sorry", TextOf ("Heading"));
        Assert.Equal ("Unlock this level by playing the previous levels first", TextOf ("Message"));
        Assert.Equal (0, Engine.loadedLevel);

        // Eight more steps from level 2 reach level 10, where the next arrow is hidden; nine steps
        // back return to level 1, whose lock label is empty.
        for (int i = 0; i < 8; i++) Run ("press SelectLevelNextArrowPressed");
        Assert.Equal ("LEVEL: 10", TextOf ("LevelNumber"));
        Assert.Null (GameObject.Find ("NextArrow"));
        for (int i = 0; i < 9; i++) Run ("press SelectLevelPreviousArrowPressed");
        Assert.Equal ("", TextOf ("LockStatus"));
        Run ("press SelectLevelBackPressed");
        Assert.NotNull (GameObject.Find ("MainMenu"));

        // Playing an open level stores its number in levelSelected and loads scene 1.
        Run ("press PlayPressed", "press SelectLevelNextButtonPressed");
        Assert.Equal (1, PlayerPrefs.GetInt ("levelSelected"));
        Assert.Equal (1, Engine.loadedLevel);
        Run ("show");
        Assert.Equal (2, Engine.loadedLevel);
    }

    [Fact]
    public void LockKeysOpenWhenZeroOrMissingAndRefuseOnlyOnOne ()
    {
        // With this key stored, launch skips the default locks, which is why level 2 later opens
        // with no lock key at all.
        PlayerPrefs.SetInt ("settingsDone1211", 1);
        PlayerPrefs.SetInt ("level3Locked", 1);
        PlayerPrefs.SetInt ("level4Locked", 2);
        PlayerPrefs.Save ();
        Launch ();
        // Two steps land on level 3, whose value of 1 brings up the Sorry popup.
        Run ("press PlayPressed", "press SelectLevelNextArrowPressed", "press SelectLevelNextArrowPressed", "press SelectLevelNextButtonPressed");
        Assert.Equal ("Sorry", TextOf ("Heading"));
        // Level 4 holds 2: no popup appears and no selection is stored.
        Run ("press closePopUpClicked", "press SelectLevelNextArrowPressed", "press SelectLevelNextButtonPressed");
        Assert.Null (GameObject.Find ("MessagePopUp"));
        Assert.False (PlayerPrefs.HasKey ("levelSelected"));

        Run ("press SelectLevelPreviousArrowPressed", "press SelectLevelPreviousArrowPressed");
        Assert.Equal ("", TextOf ("LockStatus"));
        Run ("press SelectLevelNextButtonPressed");
        Assert.Equal (2, PlayerPrefs.GetInt ("levelSelected"));
        Assert.Equal (1, Engine.loadedLevel);
    }

    [Fact]
    public void GameStartSetsUpTheLevelAndItsTimer ()
    {
        Launch ();
        Run ("press PlayPressed", "press SelectLevelNextButtonPressed");
        // The timer starts at 05:00, the 300 seconds stored as level1Time on first launch.
        Assert.Contains ("TimeRemaining: 05:00", Run ("show"));
        Assert.NotNull (GameObject.Find ("Level_1"));
        Assert.Null (GameObject.Find ("Level_2"));
        var helicopter = GameObject.Find ("Helicopter").transform;
        var spawn = GameObject.Find ("SpawnPoint").transform.position;
        Assert.Equal (spawn, helicopter.position);
        Assert.Equal (90f, helicopter.localEulerAngles.y);

        var mainPlayer = GameObject.Find ("MainPlayer").transform;
        var start = mainPlayer.position;
        // Once MovePlayer is pressed, one second of play moves both the helicopter and the player
        // more than four units from where they started.
        Run ("press MovePlayer", "wait 1");
        Assert.Equal ("0/3", TextOf ("EnemyCount"));
        Assert.Equal ("04:58", TextOf ("TimeRemaining"));
        Assert.True ((helicopter.position - spawn).magnitude > 4);
        Assert.True ((mainPlayer.position - start).magnitude > 4);
    }

    [Fact]
    public void ShootingKillsEnemiesAndTheGunShowsItsEffects ()
    {
        Launch ();
        PlayLevel1 ();
        // Half a second of fire at the first point removes Enemy0 and raises the count from 0/3 to
        // 1/3.
        Run ("aim 515 360", "fire 0.5");
        Assert.Equal ("1/3", TextOf ("EnemyCount"));
        Assert.Null (GameObject.Find ("Enemy0"));
        Assert.Equal (2, GameObject.Find ("MuzzlePlace").transform.childCount);
        Assert.NotNull (GameObject.Find ("Impact1(Clone)"));
        Assert.NotNull (GameObject.Find ("Cartridge1(Clone)"));
    }

    [Fact]
    public void EffectKeysStepThroughEachKindWithWrapAround ()
    {
        Launch ();
        PlayLevel1 ();
        // Keys s, d and f each step one effect kind to its second prefab, so the next shot spawns
        // the kind-2 clones and no Impact1.
        Run ("key s", "wait 0.1", "key d", "wait 0.1", "key f", "wait 0.1", "fire 0.02");
        Assert.NotNull (GameObject.Find ("Muzzle2(Clone)"));
        Assert.NotNull (GameObject.Find ("Impact2(Clone)"));
        Assert.NotNull (GameObject.Find ("Cartridge2(Clone)"));
        Assert.Null (GameObject.Find ("Impact1(Clone)"));
        // A second round on w, e and r brings each kind back to its first prefab.
        Run ("key w", "wait 0.1", "key e", "wait 0.1", "key r", "wait 0.3", "fire 0.02");
        Assert.NotNull (GameObject.Find ("Muzzle1(Clone)"));
        Assert.NotNull (GameObject.Find ("Impact1(Clone)"));
        Assert.NotNull (GameObject.Find ("Cartridge1(Clone)"));
    }

    [Fact]
    public void WinningUnlocksTheNextLevelAndTheScreensButtonsWork ()
    {
        Launch ();
        PlayLevel1 ();
        // Clearing the enemies keeps scene 2 loaded; the three-second wait then loads scene 3, the
        // win screen, which names level 2 and stores it as unlocked.
        var won = Run (killLevel);
        Assert.Equal (2, Engine.loadedLevel);
        won += Run ("wait 3");
        Assert.Equal (3, Engine.loadedLevel);
        Assert.Equal ("LEVEL 2", TextOf ("RewardText"));
        Assert.Equal (0, PlayerPrefs.GetInt ("level2Locked"));
        Assert.True (Find<AudioSource> ("MusicManager").isPlaying);
        Assert.Contains ("CrossPromotion: interstitial", won);
        Assert.Contains ("Chartboost: interstitial Game Screen", won);
        Assert.Contains ("dev?id=YOUR_DEVELOPER_ID_1", Run ("press moreAppsClicked"));

        // Replay reloads the same level, and next mission moves on one level.
        Run ("press replayClicked", "show");
        Assert.NotNull (GameObject.Find ("Level_1"));
        Run (killLevel);
        Run ("wait 3", "press nextMissionClicked", "show");
        Assert.NotNull (GameObject.Find ("Level_2"));
        Run (killLevel);
        // Winning level 2 and going to the main menu leaves level 3 unlocked.
        Run ("wait 3", "press mainMenuClicked");
        Assert.Equal (0, Engine.loadedLevel);
        Assert.Equal (0, PlayerPrefs.GetInt ("level3Locked"));
    }

    [Fact]
    public void NextAfterTheLastLevelReplaysIt ()
    {
        Launch ();
        // This is set after Launch, so the first-launch defaults cannot overwrite it.
        PlayerPrefs.SetInt ("level10Locked", 0);
        Run ("press PlayPressed");
        for (int i = 0; i < 9; i++) Run ("press SelectLevelNextArrowPressed");
        Run ("press SelectLevelNextButtonPressed", "show");
        Run (killLevel);
        // Next mission after level 10 loads Level_10 again, with the helicopter's path starting at
        // point 23.
        Run ("wait 3", "press nextMissionClicked", "show");
        Assert.Equal (2, Engine.loadedLevel);
        Assert.NotNull (GameObject.Find ("Level_10"));
        Assert.Equal (23, Find<SWS.splineMove> ("Helicopter").startPoint);
    }

    [Fact]
    public void LosingByTimeOrHealthShowsTheTimeSpent ()
    {
        Launch ();
        PlayLevel1 ();
        // After 302 seconds the game scene is still loaded; two more seconds load scene 4, which
        // reports 303 SEC spent.
        Run ("wait 302");
        Assert.Equal (2, Engine.loadedLevel);
        Run ("wait 2");
        Assert.Equal (4, Engine.loadedLevel);
        Assert.Equal ("303 SEC", TextOf ("TimeSpentText"));
        Assert.True (Find<AudioSource> ("MusicManager").isPlaying);
        Assert.Contains ("dev?id=YOUR_DEVELOPER_ID_1", Run ("press moreAppsClicked"));

        Run ("press replayClicked", "show");
        // One hit takes the health slider from 1 to 0.99, so 99 hits leave 0.01 and the scene
        // stays; the hundredth hit plus 3.1 seconds loads the lose scene.
        for (int i = 0; i < 99; i++) Run ("hit");
        Run ("wait 3");
        Assert.Equal (2, Engine.loadedLevel);
        Run ("hit", "wait 3.1");
        Assert.Equal (4, Engine.loadedLevel);
        Run ("press mainMenuClicked");
        Assert.Equal (0, Engine.loadedLevel);
    }

    [Fact]
    public void PauseFreezesTheTimerUntilResume ()
    {
        Launch ();
        PlayLevel1 ();
        // Escape during play opens the pause panel and an interstitial, and the timer text stays
        // fixed while paused.
        Assert.Contains ("Chartboost: interstitial Game Screen", Run ("key escape"));
        Assert.NotNull (GameObject.Find ("PausePanel"));
        var frozen = TextOf ("TimeRemaining");
        Run ("wait 2");
        Assert.Equal (frozen, TextOf ("TimeRemaining"));
        Run ("press ResumeClicked", "wait 2");
        Assert.Null (GameObject.Find ("PausePanel"));
        Assert.NotEqual (frozen, TextOf ("TimeRemaining"));

        Run ("press PauseClicked");
        Assert.NotNull (GameObject.Find ("PausePanel"));
        // Replay from the pause panel resets the timer to 05:00.
        Assert.Contains ("TimeRemaining: 05:00", Run ("press ReplayClicked", "show"));
        Run ("press PauseClicked", "press MainMenuClicked");
        Assert.Equal (0, Engine.loadedLevel);
    }

    [Fact]
    public void EnemyBulletTakesHealthAndFlashesTheOverlay ()
    {
        Launch ();
        PlayLevel1 ();
        // A hit sets the overlay's alpha to 1; after 1.1 seconds it is back to 0 and the bullet
        // object is gone.
        Assert.Equal (0f, Find<Image> ("DamageImage").alpha);
        Assert.Contains ("Helicopter", Run ("hit", "show"));
        Assert.Equal (0.99f, Find<Slider> ("HealthSlider").value);
        Assert.Equal (1f, Find<Image> ("DamageImage").alpha);
        Run ("wait 1.1");
        Assert.Equal (0f, Find<Image> ("DamageImage").alpha);
        Assert.Null (GameObject.Find ("EnemyBullet"));
    }

    [Fact]
    public void MusicStopsInPlayAndStepsThroughSongsAndButtonsClick ()
    {
        Launch ();
        var music = Find<AudioSource> ("MusicManager");
        Assert.True (music.isPlaying);
        Assert.Equal ("Song1", music.clip.name);
        // Each changeMusic press starts another song; the next check only needs Song1 somewhere in
        // the output of its two presses.
        Assert.Contains ("Audio: playing Song2", Run ("press changeMusic"));
        Assert.Contains ("Audio: playing Song1", Run ("press changeMusic", "press changeMusic"));
        Assert.Contains ("Audio: playing Click", Run ("press PlayPressed"));
        Run ("press SelectLevelNextButtonPressed", "show");
        Assert.False (music.isPlaying);
        Run ("press MainMenuClicked", "show");
        Assert.True (music.isPlaying);
    }

    [Fact]
    public void InterstitialsFollowTheWaterfallAndTheBannerShowsAndHides ()
    {
        // Each press of showInterstitialAd prints one service in turn.
        Assert.Contains ("AdMob: banner shown", Launch ());
        Assert.Contains ("Unity Ads: showing video", Run ("press showInterstitialAd"));
        Assert.Contains ("Chartboost: interstitial Game Screen", Run ("press showInterstitialAd"));
        // After this direct call, the next press prints the following service in the chain
        // instead.
        ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.GameScreen);
        Assert.Contains ("AdColony: showing", Run ("press showInterstitialAd"));
        Assert.Contains ("Chartboost: rewarded video Default", Run ("press showRewardedVideo"));
        Assert.Contains ("AdMob: banner hidden", Run ("press hideBannerAd"));
        Assert.Contains ("AdMob: banner shown", Run ("press showBannerAd"));
    }

    [Fact]
    public void PurchaseStopsEveryAdAndAnalyticsNeedAnId ()
    {
        // The purchase flag is stored before launch so that no ad service starts at all.
        PlayerPrefs.SetInt ("inAppPurchased", 1);
        PlayerPrefs.Save ();
        // What earlier starts left cached is used up, so that the rewarded video falls through to AdMob.
        ChartboostSDK.Chartboost.showRewardedVideo (ChartboostSDK.CBLocation.Default);
        UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo");
        AppTrackerUnitySDK.AppTrackerAndroid.loadModule ("video");
        var printed = Launch () + Run ("press PlayPressed", "press showBannerAd", "press showInterstitialAd", "press showRewardedVideo");
        // None of the ad services prints anything, even through banner, interstitial and rewarded
        // presses, while analytics still opens a session.
        foreach (var service in new[] { "Unity Ads", "Chartboost", "Leadbolt", "AdMob", "AdColony" }) Assert.DoesNotContain (service, printed);
        Assert.Contains ("Flurry: session YOUR_FLURRY_ID", printed);
        Assert.Contains ("Flurry: event shot", Run ("press logEvent shot"));
        // An empty analytics id stops events from being logged.
        Find<AdsInappManager> ("AdsInAppManager").flurryID = string.Empty;
        Assert.DoesNotContain ("Flurry", Run ("press logEvent shot"));
    }
}
