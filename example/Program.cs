// The engine's host part, on the plain stand-in for the Unity engine in stubs/UnityEngine: it
// builds the two scenes, runs the frame loop and turns typed commands into what the player does.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static fields let Command and Status reach the objects that the scene builders made, and each
/// builder sets them again whenever its scene is built.
/// </summary>
public static class Program
{
    // Each building type: its tag, then the fields of ButtonLockout and BuildingPlacer that hold
    // its button, its ghost and its placed building.
    static readonly string[,] types =
    {
        { "Well", "well", "well", "rWell" },
        { "Market", "market", "market", "rMarket" },
        { "School", "school", "school", "rSchool" },
        { "HealthCenter", "clinic", "health", "rHealth" },
        { "Theater", "theatre", "theater", "rTheater" },
    };

    /// <summary>
    /// While scene 0 is shown, the game-scene fields below still point at the last game scene's
    /// objects, or are null before the first one. Command and Status therefore check
    /// SceneManager.loaded before they read those fields.
    /// </summary>
    static LoadingScreen loading;
    static GameController game;
    static UITracker tracker;
    static MenuController menu;
    static Canvas pauseCanvas;
    static Canvas credits;
    static GameObject speedSlider;
    static GameObject[] buttons;

    public static void Main()
    {
        Start();
        string line;
        // hasQuit is tested before ReadLine, so no further line is read once a command has quit.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>Registers the scenes' builders and loads the loading screen at time scale 1.</summary>
    public static void Start()
    {
        // Time is static, so a scale left by an earlier game (0 while paused) would otherwise
        // carry over into this one.
        Time.timeScale = 1;
        // Both builders must be registered before any load, because LoadScene calls
        // builders[index] and an index with no builder throws KeyNotFoundException.
        SceneManager.builders[0] = BuildLoadingScreen;
        SceneManager.builders[1] = BuildGame;
        SceneManager.LoadScene(0);
    }

    static void BuildLoadingScreen()
    {
        // LoadScene has already emptied the scene, and each AddComponent here runs Awake because
        // the object is already in the scene.
        loading = new GameObject("Loading screen").AddComponent<LoadingScreen>();
        loading.load = new GameObject("Spinner").AddComponent<Image>();
        // The corner about which LoadingScreen turns the spinner.
        loading.load.transform.position = new Vector3(1862, 57, 0);
        loading.titleTxt = new GameObject("Title").AddComponent<Text>();
        loading.eventTxt = new GameObject("Event").AddComponent<Text>();
    }

    static void BuildGame()
    {
        // The MainCamera tag is what Camera.main and the tests' Game lookup search for.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // High above the ground, so that screen pixels fall on the same x and z of the world.
        camera.transform.position = new Vector3(Screen.width / 2f, 100, Screen.height / 2f);
        camera.AddComponent<Camera>();
        game = camera.AddComponent<GameController>();
        game.sfxSpeaker = camera.AddComponent<AudioSource>();

        GameObject builder = new GameObject("Builder");
        BuildingPlacer placer = builder.AddComponent<BuildingPlacer>();
        ButtonLockout lockout = builder.AddComponent<ButtonLockout>();
        tracker = builder.AddComponent<UITracker>();
        Set(lockout, "ui_tracker", tracker);
        buttons = new GameObject[types.GetLength(0)];
        for (int i = 0; i < buttons.Length; i++)
        {
            // Button i sits at x = 200 + 200 * i, z = 100, so the Well is under mouse (200, 100)
            // and the Market is under (400, 100).
            buttons[i] = Thing(types[i, 0] + " button", types[i, 0], new Vector3(200 + 200 * i, 0, 100), false);
            // The tests read the alpha of this renderer's material to tell a locked button from an
            // unlocked one.
            buttons[i].AddComponent<MeshRenderer>();
            Set(lockout, types[i, 1], buttons[i]);
            // The ghost and the placed building are prefabs, so they stay out of the scene until
            // they are instantiated. The ghost carries the type's tag, and the placed building is
            // Untagged.
            Set(placer, types[i, 2], Thing(types[i, 0] + " ghost", types[i, 0], new Vector3(), true));
            Set(placer, types[i, 3], Thing(types[i, 0], "Untagged", new Vector3(), true));
        }
        placer.bounder = Thing("Bounder", "Untagged", new Vector3(), true);
        // The lengths are seconds of game time, and they set how long the effects speaker reports
        // isPlaying.
        placer.pickup = new AudioClip { name = "pickup", length = 0.5f };
        placer.place = new AudioClip { name = "place", length = 1 };
        placer.cantPlace = new AudioClip { name = "cantPlace", length = 0.5f };

        GameObject pauseMenu = new GameObject("Pause menu");
        // Whether this canvas is enabled is what Command and Status read as the pause menu being
        // shown.
        pauseCanvas = pauseMenu.AddComponent<Canvas>();
        menu = pauseMenu.AddComponent<MenuController>();
        credits = new GameObject("Credits").AddComponent<Canvas>();
        Set(menu, "creditCanvas", credits);
        // The slider is a bare object, and its activeSelf is what counts as shown.
        speedSlider = new GameObject("Speed slider");
        Set(menu, "speedSlider", speedSlider);

        GameObject ambient = new GameObject("Ambient sound");
        ambient.AddComponent<AudioSource>().clip = new AudioClip { name = "birds", length = 20 };
        ambient.AddComponent<AmbientAudioController>();
    }

    /// <summary>
    /// Every Thing gets a Collider with radius 1, so downward rays and sphere checks find it.
    /// </summary>
    static GameObject Thing(string name, string tag, Vector3 position, bool prefab)
    {
        GameObject thing = new GameObject(name, prefab) { tag = tag };
        thing.transform.position = position;
        thing.AddComponent<Collider>();
        return thing;
    }

    // Sets a serialized field, as the scene would.
    static void Set(object script, string field, object value)
    {
        // NonPublic lets private fields be set. A field name that does not exist makes GetField
        // return null, and the SetValue call then throws NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }

    /// <summary>Does one typed command, then runs its frames; returns what the screen shows.</summary>
    public static string Command(string line)
    {
        // An empty line leaves no words, so FirstOrDefault gives null and the switch falls to the
        // help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first is parsed, so a word that is not a number throws
        // FormatException. A command given too few numbers throws IndexOutOfRangeException when it
        // reads them.
        float[] numbers = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        // This is read before the command runs, so the volume, restart, credits and quit commands
        // act only if the menu was already showing. The short-circuit keeps a stale or null
        // pauseCanvas from being read in scene 0.
        bool paused = SceneManager.loaded == 1 && pauseCanvas.enabled;
        string hidden = null;
        // Most commands run one frame. For wait S the count is rounded from S * 60: wait 4.2 gives
        // 252 frames, wait 0.1 gives 6 and wait 0 gives none.
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "mouse": Input.mousePosition = new Vector3(numbers[0], numbers[1], 0); break;
            // A press or release is seen only in the next frame, because the frame loop clears it
            // afterwards. A down and an up given as separate commands therefore fall in separate
            // frames.
            case "down": Input.Press(KeyCode.Mouse0); break;
            case "up": Input.Release(KeyCode.Mouse0); break;
            case "esc": Input.Press(KeyCode.Escape); break;
            case "wait": frames = (int)Math.Round(numbers[0] * 60); break;
            // look returns without running a frame.
            case "look": return string.Join("\n", GameObject.scene.Select(Look));
            case "population": game.population = (int)numbers[0]; break;
            case "demand":
                tracker.aWat = numbers[0];
                tracker.aFoo = numbers[1];
                tracker.aEdu = numbers[2];
                tracker.aHea = numbers[3];
                tracker.aEnt = numbers[4];
                break;
            case "pause":
                if (SceneManager.loaded == 1) menu.PauseButton();
                else hidden = "the pause button";
                break;
            case "speed":
                // The slider is hidden while paused, so a speed change is refused then.
                if (SceneManager.loaded == 1 && speedSlider.activeSelf) menu.Speed(numbers[0]);
                else hidden = "the speed slider";
                break;
            case "volume":
                if (paused) menu.VolumeSlider(numbers[0]);
                else hidden = "the volume slider";
                break;
            case "restart":
                if (paused) menu.RestartButton();
                else hidden = "the restart button";
                break;
            case "credits":
                if (paused) menu.CreditsButton();
                else hidden = "the credits button";
                break;
            case "quit":
                if (paused) menu.QuitButton();
                else hidden = "the quit button";
                break;
            default: return "commands: mouse X Y, down, up, esc, wait S, look, pause, speed F, volume F, restart, credits, quit, population N, demand W F E H T";
        }
        for (int i = 0; i < frames; i++)
        {
            // Each frame is 1/60 s of real time, and Frame scales it by timeScale.
            PlayerLoop.Frame(1 / 60f);
        }
        return (hidden == null ? "" : hidden + " is not shown\n") + Status();
    }

    static string Look(GameObject thing)
    {
        Collider[] colliders = thing.GetComponentsInChildren<Collider>();
        // Only the first collider found on the object or its children is reported, and an object
        // with no collider adds no suffix.
        string on = colliders.Length == 0 ? "" : colliders[0].enabled ? " colliders on" : " colliders off";
        return $"{thing.name} [{thing.tag}] at {thing.transform.position}{on}";
    }

    static string Shown(bool shown) => shown ? "shown" : "hidden";

    static string Status()
    {
        string shown = $"scene {SceneManager.loaded} | time {Time.time:0.00} | scale {Time.timeScale} | volume {AudioListener.volume}";
        if (SceneManager.loaded == 0)
        {
            return shown + $" | title {loading.titleTxt.color} | event {loading.eventTxt.color} | spinner {Shown(loading.load.gameObject.activeSelf)}";
        }
        // The enabled list gives the tags of buttons whose collider is on, in the order of types.
        return shown + $" | pause menu {Shown(pauseCanvas.enabled)} | credits {Shown(credits.enabled)}"
            + $" | speed slider {Shown(speedSlider.activeSelf)} | population {game.population}"
            + $" | built {game.wells.Count} wells, {game.markets.Count} markets, {game.schools.Count} schools, {game.clinics.Count} clinics, {game.theatres.Count} theatres"
            + $" | enabled: {string.Join(" ", buttons.Where(b => b.GetComponent<Collider>().enabled).Select(b => b.tag))}";
    }
}
