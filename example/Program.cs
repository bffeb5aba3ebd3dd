// Plays the engine's part for the GamePlay scene: builds its objects, hands on the buttons typed
// on standard input (ok, onpause, onresume, next, playagain, Home), lets time pass on `wait N`,
// and prints the state after each step. Arguments: level index and car index, 0 when left out.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Each word is looked up as a public method of levelloader with exactly this name and case,
    /// and it is invoked with no arguments, so every entry must match such a method.
    /// </summary>
    static readonly string[] buttons = { "ok", "onpause", "onresume", "next", "playagain", "Home" };
    /// <summary>
    /// These levelloader fields get objects that BuildGamePlay creates inactive; every other
    /// GameObject field starts active.
    /// </summary>
    static readonly string[] hidden = { "pausepanel", "counttext", "loooading", "instrct" };
    /// <summary>
    /// gari is left out so that BuildGamePlay can point it at the first car rather than at a new
    /// object; Print reads the fields back through this same list.
    /// </summary>
    static readonly FieldInfo[] objectFields = typeof(levelloader).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
        .Where(f => f.FieldType == typeof(GameObject) && f.Name != "gari").ToArray();
    /// <summary>
    /// The sceneLoaded handler in Boot sets this on each load, to null for any scene but GamePlay,
    /// so button steps are refused outside GamePlay.
    /// </summary>
    public static levelloader loader;

    public static void Main(string[] args)
    {
        GamesConstant.currentlevel = args.Length > 0 ? int.Parse(args[0]) : 0;
        PlayerPrefs.SetInt("SelectedCar", args.Length > 1 ? int.Parse(args[1]) : 0);
        // Boot registers the handler that builds the scene, so it must run before LoadScene, which
        // only records the index for the next frame.
        Boot();
        SceneManager.LoadScene(1);
        // With zero seconds the loop still plays one frame with a step of 0: scaled time stays
        // put, the pending load of scene 1 is carried out, and Start runs on the new scripts.
        Engine.Play(0);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A negative or unparsable count falls through to the message; for example, "wait 0.5"
            // plays 32 frames of 1/64 s.
            if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], out var seconds) && seconds >= 0)
                Engine.Play(seconds);
            else if (words.Length == 1 && buttons.Contains(words[0]) && loader != null)
            {
                typeof(levelloader).GetMethod(words[0]).Invoke(loader, null);
                // One frame lets what the button began take effect before printing: Start on added
                // scripts, coroutines already due, or a requested scene load.
                Engine.Play(0);
            }
            else
            {
                Console.WriteLine($"no such step here: '{line}' (buttons in GamePlay: {string.Join(", ", buttons)}; or wait N)");
                // Skips Print, so an unknown step prints only the message.
                continue;
            }
            Print();
        }
    }

    // What the menu scene leaves running: the sound manager and the build's scene names.
    public static void Boot()
    {
        // The order gives the indices: LoadScene(1) in Main means GamePlay, and
        // Application.LoadLevel maps a name to its index here.
        SceneManager.sceneNames = new[] { "Loading", "GamePlay" };
        // AddComponent calls Awake at once, which sets SoundManager.Instance for Print and the
        // scene's scripts.
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.soundSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        // Clips are named by their index, so a printed name is the index that was played.
        sound.sounds = Enumerable.Range(0, 8).Select(i => new AudioClip { name = $"{i}" }).ToArray();
        sound.musics = Enumerable.Range(0, 2).Select(i => new AudioClip { name = $"{i}" }).ToArray();
        SceneManager.sceneLoaded += scene => loader = scene.name == "GamePlay" ? BuildGamePlay() : null;
    }

    // The GamePlay scene's objects, with levelloader's fields set as the scene holds them; gari is
    // one of the cars.
    public static levelloader BuildGamePlay()
    {
        // Any Awake on levelloader runs here, before the fields below are set; Start waits for the
        // frame's StartScripts.
        var script = new GameObject("levelloader").AddComponent<levelloader>();
        foreach (var field in objectFields)
        {
            var shown = new GameObject(field.Name);
            shown.SetActive(!hidden.Contains(field.Name));
            field.SetValue(script, shown);
        }
        script.levels = Enumerable.Range(0, GamesConstant.totalcapturelevel).Select(i => new GameObject($"level {i}")).ToArray();
        script.CarPostion = Enumerable.Range(0, GamesConstant.totalcapturelevel).Select(i =>
        {
            var point = new GameObject($"start {i}");
            // Each level's start point differs; for example, level 2 sits at (200, 0, 20), turned
            // about y with y ≈ 0.199 and w ≈ 0.980.
            point.transform.position = new Vector3(100 * i, 0, 10 * i);
            point.transform.rotation = new Quaternion(0, MathF.Sin(i * 0.1f), 0, MathF.Cos(i * 0.1f));
            return point;
        }).ToArray();
        script.cars = Enumerable.Range(0, 3).Select(i =>
        {
            var car = new GameObject($"car {i}");
            car.AddComponent<RCC_CarControllerV3>();
            car.AddComponent<Rigidbody>();
            return car;
        }).ToArray();
        // gari is the same object as cars[0], whichever car is selected.
        script.gari = script.cars[0];
        script.MB = new GameObject("MB").AddComponent<RCC_MobileButtons>();
        return script;
    }

    /// <summary>
    /// Null entries are skipped because a scene edit may remove an object.
    /// </summary>
    static string Shown(GameObject[] objects) => string.Join(" ", objects.Where(o => o != null && o.activeSelf).Select(o => o.name));

    static void Print()
    {
        var scene = SceneManager.GetActiveScene();
        Console.WriteLine($"scene {scene.name}, level index {GamesConstant.currentlevel}, time scale {Time.timeScale}");
        if (loader != null)
        {
            var objects = objectFields.Select(f => (GameObject)f.GetValue(loader)).ToArray();
            // SelectedCar must be 0 to 2, or indexing the three cars throws.
            var car = loader.cars[PlayerPrefs.GetInt("SelectedCar")];
            Console.WriteLine($"  shown: {Shown(objects)}; {Shown(loader.levels)}; {Shown(loader.cars)}; MB enabled {loader.MB.enabled}");
            Console.WriteLine($"  {car.name} at {car.transform.position} {car.transform.rotation}, engineRunning {car.GetComponent<RCC_CarControllerV3>().engineRunning}; gari kinematic {loader.gari.GetComponent<Rigidbody>().isKinematic}");
        }
        var sound = SoundManager.Instance;
        // LastOrDefault and ?. print an empty name when nothing has played yet.
        Console.WriteLine($"  last effect {sound.soundSource.played.LastOrDefault()?.name}, music {sound.musicSource.clip?.name}; banners up: {string.Join(" ", AdsScript.banners)}; interstitials {admob.Admob.interstitials}, full-screen ads {AdsScript.fullScreenAds}");
        Console.WriteLine($"  UnlockLevel {PlayerPrefs.GetInt("UnlockLevel")}, tutorialcheck {PlayerPrefs.GetInt("tutorialcheck")}, vehicleselection {GamesConstant.vehicleselection}, levelloader.r {levelloader.r}");
    }
}
