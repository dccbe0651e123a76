// The engine host's part: registers the game's five scenes (each holding just what the scripts look up
// or are wired to, with fields set as the inspector would), loads scene 0 and runs the loop on typed
// commands, one a line. Art and sounds are blank placeholders: named clips and sprites with no data.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static void Main ()
    {
        Start ();
        string line;
        while (!Engine.quit && (line = Console.ReadLine ()) != null) Run (line);
    }

    /// A new start of the game: PlayerPrefs are read again from their file.
    public static void Start ()
    {
        // Reset clears whatever an earlier Start left, so Start can be called again in the same
        // process and the game begins from nothing.
        Engine.Reset ();
        Application.bundleIdentifier = "com.example.gunship";
        // Each builder runs only when its index is loaded: 0 is the menu, 1 has Loading, 2 is the
        // game, 3 has LevelCompleted and 4 has LevelFailed.
        Engine.RegisterScene (0, MenuScene);
        Engine.RegisterScene (1, () => Make ("Loading").AddComponent<Loading> ());
        Engine.RegisterScene (2, GameScene);
        Engine.RegisterScene (3, () => Make ("Canvas").AddComponent<LevelCompleted> ().rewardText = EndScreenText ("RewardText"));
        Engine.RegisterScene (4, () => Make ("Canvas").AddComponent<LevelFailed> ().timeSpentText = EndScreenText ("TimeSpentText"));
        // LoadLevel only marks level 0 as pending; the first frame of the wait below loads it, and
        // Step's extra frame runs the menu's Start.
        Application.LoadLevel (0);
        // 0.1 s at 0.02 s a step gives 5 steps, so the menu has also run a few Update frames
        // before the first command is read.
        Wait (0.1f);
    }

    /// <summary>
    /// Every recognised command returns from inside the switch, so reaching the last line means the
    /// word is unknown or its arguments are missing or not numbers.
    /// </summary>
    public static void Run (string line)
    {
        // Empty entries are dropped, so runs of spaces count as one and a blank line gives no
        // words, which the null case ignores silently.
        var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes "0.5" parse on any system locale; a missing word throws
        // IndexOutOfRangeException and a non-number FormatException, both caught below.
        float Number (int i) => float.Parse (words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault ())
            {
                case null: return;
                // The rest of the line, rejoined with single spaces, becomes the one argument of a
                // method that takes one; "press closePopUpClicked" passes nothing.
                case "press": Press (words[1], string.Join (" ", words.Skip (2))); Step (); return;
                // The key is down for this one frame only, because each frame clears Input.keys at
                // its end.
                case "key": Input.PressKey (words[1]); Step (); return;
                // Pixels from the bottom left of a 1280 x 720 screen; for example "aim 640 422"
                // points the main camera's ray at the middle enemy of a level.
                case "aim": Input.mousePosition = new Vector3 (Number (1), Number (2), 0); Step (); return;
                // The button is down for every step of the wait, so Player fires on each of those
                // frames; "fire 0.5" holds it for 25 steps, and no step runs after the release.
                case "fire": Input.HoldMouse (true); Wait (Number (1)); Input.HoldMouse (false); return;
                case "wait": Wait (Number (1)); return;
                // The step right after spawning runs the bullet's Start, and in that same frame
                // the overlap test sends OnTriggerEnter.
                case "hit": Hit (); Step (); return;
                // The step runs first, so the printout includes that frame's changes.
                case "show": Step (); Show (); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException) { }
        // Only the two caught exception types fall through to here; any other thrown outside
        // Press's own catch leaves Run.
        Console.WriteLine ("unknown command: " + line);
    }

    /// One frame, and one more after a frame that loaded a scene, so that the new scene has started.
    static void Step ()
    {
        // If the extra frame loads a scene again, the loop goes on until a frame ends without a
        // load.
        while (Engine.Frame ()) { }
    }

    static void Wait (float seconds)
    {
        // Rounded to whole steps, at least one: "wait 1" gives 50 steps and "wait 0" gives 1.
        // Steps are counted, not game time, so with Time.timeScale at 0 the frames still run while
        // Engine.time stands still.
        for (int i = Math.Max (1, (int)Math.Round (seconds / 0.02f)); i > 0 && !Engine.quit; i--) Step ();
    }

    /// Calls the public method of that name on every active behaviour, as its button would.
    static void Press (string name, string text)
    {
        var found = false;
        // Behaviours on inactive objects are not found, so a button inside a hidden panel can't be
        // pressed until that panel is shown.
        foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ())
        {
            // DeclaredOnly skips methods inherited from base classes, and the name must match
            // exactly, case included.
            var m = b.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (m == null) continue;
            found = true;
            try
            {
                // A method with parameters gets the typed text as its only argument, so it must
                // take a single string.
                m.Invoke (b, m.GetParameters ().Length == 0 ? null : new object[] { text });
            }
            catch (TargetInvocationException e)
            {
                // An exception inside the method is printed, and the remaining matching behaviours
                // are still called.
                Console.WriteLine ("Exception: " + e.InnerException);
            }
        }
        if (!found) Console.WriteLine ("nothing here answers " + name);
    }

    /// An enemy's bullet reaching the helicopter.
    static void Hit ()
    {
        // Find sees only active objects, so this works only while the game scene is loaded.
        var helicopter = GameObject.Find ("Helicopter");
        if (helicopter == null)
        {
            Console.WriteLine ("no helicopter in this scene");
            return;
        }
        var bullet = new GameObject ("EnemyBullet") { tag = "Enemy_bullet" };
        bullet.transform.position = helicopter.transform.position;
        bullet.AddComponent<Bullet> ().lifeTime = 1;
        // At the helicopter's own position, radius 0.2 overlaps its radius-2 collider (distance 0,
        // at most 2.2), so the next frame's trigger pass sends OnTriggerEnter to the behaviours of
        // both objects, PlayerDamage among them.
        bullet.AddComponent<Collider> ().radius = 0.2f;
    }

    static void Show ()
    {
        Console.WriteLine ("scene " + Engine.loadedLevel);
        // Empty texts are left out, so blank ones such as LockStatus don't print, and only objects
        // active in the hierarchy are listed, so texts inside an inactive popup stay hidden.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text> ().Where (t => t.text != "")) Console.WriteLine (t.name + ": " + t.text);
        foreach (var s in UnityEngine.Object.FindObjectsOfType<Slider> ()) Console.WriteLine (s.name + ": " + s.value);
        // The sprite's name is printed only while a live sprite is set; alpha is the last
        // CrossFadeAlpha target.
        foreach (var i in UnityEngine.Object.FindObjectsOfType<Image> ()) Console.WriteLine (i.name + ": " + (i.sprite ? i.sprite.name + ", " : "") + "alpha " + i.alpha);
    }

    static GameObject Make (string name, Transform parent = null, bool active = true)
    {
        // Made during a scene load, the object's components wait for Load's wake pass; made
        // between frames, each AddComponent wakes them at once.
        var g = new GameObject (name);
        // The new object starts at the world origin and keeps that place under its parent, so
        // callers that want a local place set it afterwards.
        if (parent != null) g.transform.SetParent (parent);
        // An object made inactive is skipped by every wake pass, so its behaviours get Awake only
        // when something later calls SetActive(true).
        g.SetActive (active);
        return g;
    }

    static Text ScreenText (string name, Transform parent = null, string text = "")
    {
        var t = Make (name, parent).AddComponent<Text> ();
        t.text = text;
        return t;
    }

    /// The win and lose screens: their text, and the cross-promotion that they show.
    static Text EndScreenText (string name)
    {
        Make ("CrossPromotion").AddComponent<CrossPromotion> ();
        return ScreenText (name);
    }

    static void MenuScene ()
    {
        Make ("GlobalGameObject").AddComponent<GlobalGameObject> ();
        var ads = Make ("AdsInAppManager").AddComponent<AdsInappManager> ();
        ads.BraviTix = true;
        ads.flurryID = "YOUR_FLURRY_ID";
        var music = Make ("MusicManager");
        music.AddComponent<AudioSource> ();
        music.AddComponent<MusicManager> ().songs = new[] { "Song1", "Song2", "Song3" }.Select (n => new AudioClip { name = n }).ToArray ();
        var sound = Make ("SoundManager");
        sound.AddComponent<AudioSource> ();
        sound.AddComponent<SoundManager> ().soundToPlay = new AudioClip { name = "Click" };
        Make ("CrossPromotion").AddComponent<CrossPromotion> ();

        var popUps = Make ("PopupManager").AddComponent<PopUpManager> ();
        // Both popups start inactive under the manager, so their texts stay out of show and Find
        // until DisplayPopUp or displayApplicationQuitPopup activates them.
        popUps.messagePopUp = Make ("MessagePopUp", popUps.transform, false);
        popUps.popUpHeadingText = ScreenText ("Heading", popUps.messagePopUp.transform);
        popUps.popUpMessageText = ScreenText ("Message", popUps.messagePopUp.transform);
        popUps.quitPopUp = Make ("QuitPopUp", popUps.transform, false);
        ScreenText ("Question", popUps.quitPopUp.transform, "QUIT THE GAME?");

        var menu = Make ("Canvas").AddComponent<MainMenuUIManager> ();
        menu.mainMenu = Make ("MainMenu", menu.transform);
        ScreenText ("Title", menu.mainMenu.transform, "MAIN MENU");
        // The level picker starts inactive, so at first only the main menu's title shows.
        menu.selectLevel = Make ("SelectLevel", menu.transform, false);
        var panel = menu.selectLevel.transform;
        // Ten sprites, Level1 to Level10, where index 0 is level 1, the one the image starts on.
        menu.levelSprites = Enumerable.Range (1, 10).Select (i => new Sprite { name = "Level" + i }).ToArray ();
        menu.levelImage = Make ("LevelImage", panel).AddComponent<Image> ();
        menu.levelImage.sprite = menu.levelSprites[0];
        menu.levelNumber = ScreenText ("LevelNumber", panel, "LEVEL: 1");
        menu.lockStatus = ScreenText ("LockStatus", panel);
        menu.levelPreviousArrow = ScreenText ("PreviousArrow", panel, "<").gameObject;
        menu.levelNextArrow = ScreenText ("NextArrow", panel, ">").gameObject;
    }

    /// The camera stands at the origin; each level's three enemies stand 50 ahead of it, at the screen
    /// points (515, 360), (640, 422) and (765, 360). The helicopter flies its path behind the camera.
    static void GameScene ()
    {
        var camera = Make ("Main Camera");
        // Camera.main picks a camera by this tag, and Player's fire ray starts from it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera> ();

        var path = Make ("Path");
        // Waypoints run along x from -64 (i = 0) to 60 (i = 31) in steps of 4, at height 10 and 20
        // behind the camera.
        for (int i = 0; i < 32; i++) Make ("Waypoint" + i, path.transform).transform.localPosition = new Vector3 (i * 4 - 64, 10, -20);
        var helicopter = Make ("Helicopter");
        helicopter.AddComponent<SWS.splineMove> ().pathContainer = path.transform;
        helicopter.AddComponent<Collider> ().radius = 2;
        var mainPlayer = Make ("MainPlayer");
        mainPlayer.AddComponent<SWS.splineMove> ().pathContainer = path.transform;

        var levels = Make ("Levels");
        for (int n = 1; n <= 10; n++)
        {
            // Every level starts inactive, so its enemies' colliders are invisible to Raycast,
            // Find and FindObjectsOfType until that level is activated.
            var level = Make ("Level_" + n, levels.transform, false);
            // Player counts a hit only on a child of an object named exactly "Enemies", so this
            // name must stay.
            var enemies = Make ("Enemies", level.transform);
            for (int e = 0; e < 3; e++)
            {
                var enemy = Make ("Enemy" + e, enemies.transform);
                // e = 0, 1, 2 gives local x -10, 0 and 10, with the middle one 5 higher; the
                // parents sit at the origin, so these are also world positions.
                enemy.transform.localPosition = new Vector3 (e * 10 - 10, e == 1 ? 5 : 0, 50);
                enemy.AddComponent<Collider> ().radius = 1.5f;
            }
            // x = 8n - 40 is the x of waypoint 2n + 6, so each spawn point lies on the path: level
            // 1 at -32 (waypoint 8), level 10 at 40 (waypoint 26).
            Make ("SpawnPoint", level.transform).transform.localPosition = new Vector3 (n * 8 - 40, 10, -20);
        }

        var canvas = Make ("GameCanvas").transform;
        var scripts = Make ("ScriptManager");
        var logic = scripts.AddComponent<GameLogic> ();
        // Player reaches GameLogic through GetComponent on its own object, so both must sit on
        // ScriptManager.
        scripts.AddComponent<Player> ();
        var ui = scripts.AddComponent<MainGameUIManager> ();
        logic.helicopter = helicopter;
        logic.mainPlayer = mainPlayer;
        logic.levelsContainer = levels;
        logic.yAngles = new float[] { 90, 180, 270, 0, 90, 180, 270, 0, 90, 180 };
        logic.healthSlider = Make ("HealthSlider", canvas).AddComponent<Slider> ();
        logic.enemyCount = ScreenText ("EnemyCount", canvas);
        ui.timeRemaining = ScreenText ("TimeRemaining", canvas);
        // The pause panel starts inactive, which hides its title until the panel is shown.
        ui.pauseContainer = Make ("PausePanel", canvas, false);
        ScreenText ("Title", ui.pauseContainer.transform, "PAUSED");
        helicopter.AddComponent<PlayerDamage> ().damageImage = Make ("DamageImage", canvas).AddComponent<Image> ();

        var gun = Make ("Gun");
        var caster = gun.AddComponent<MGE_effectCaster> ();
        caster.moveThis = Make ("ImpactPlace", gun.transform);
        caster.muzzleEffectPlace = Make ("MuzzlePlace", gun.transform);
        caster.cartridgeEffectPlace = Make ("CartridgePlace", gun.transform);
        // The Effects root is inactive, so the six effect objects stay out of Find and the frame
        // loop; an Instantiate copy of one is a new root, and it is active.
        var effects = Make ("Effects", null, false).transform;
        GameObject[] Kind (string name) => new[] { Make (name + "1", effects), Make (name + "2", effects) };
        caster.muzzleEffect = Kind ("Muzzle");
        caster.impactEffect = Kind ("Impact");
        caster.cartridgeEffect = Kind ("Cartridge");
    }
}
