// One test a job of levelloader, on the GamePlay scene as the example builds it, with time played
// through the engine's stand-in. The state is static, so the tests share one class and run in turn.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelLoaderTests
{
    /// <summary>
    /// Boot adds a sceneLoaded handler, so it must run only once; the static constructor does that
    /// before the first test.
    /// </summary>
    static LevelLoaderTests() => Program.Boot();

    /// <summary>
    /// Last throws if no effect has been played.
    /// </summary>
    static string Effect => SoundManager.Instance.soundSource.played.Last().name;
    static string Music => SoundManager.Instance.musicSource.clip.name;
    static string[] Shown(GameObject[] objects) => objects.Where(o => o != null && o.activeSelf).Select(o => o.name).ToArray();

    // Clears the shared state and loads GamePlay at the level and car given, letting the test edit
    // the scene before its Start.
    static levelloader Begin(int level, int car, Action<levelloader> edit = null)
    {
        // Only the values below are reset; Time.timeScale and full-screen ads carry over from
        // earlier tests.
        PlayerPrefs.DeleteAll();
        AdsScript.banners.Clear();
        admob.Admob.interstitials = 0;
        GamesConstant.vehicleselection = 0;
        levelloader.r = 0;
        GamesConstant.currentlevel = level;
        PlayerPrefs.SetInt("SelectedCar", car);
        // This handler is added after Program's, so it runs once Program.loader holds the new
        // scene, and before that frame's StartScripts calls Start.
        Action<Scene> onLoad = _ => edit?.Invoke(Program.loader);
        SceneManager.sceneLoaded += onLoad;
        SceneManager.LoadScene(1);
        Engine.Play(0);
        // Removing it keeps later reloads from next or playagain from running the edit again.
        SceneManager.sceneLoaded -= onLoad;
        return Program.loader;
    }

    [Fact]
    public void Start_places_the_car_on_the_level_and_holds_the_controls()
    {
        var l = Begin(2, 1);
        Assert.Equal(new[] { "level 2" }, Shown(l.levels));
        Assert.Equal(new[] { "car 1" }, Shown(l.cars));
        Assert.Equal(l.CarPostion[2].transform.position, l.cars[1].transform.position);
        Assert.Equal(l.CarPostion[2].transform.rotation, l.cars[1].transform.rotation);
        Assert.True(l.cars[1].GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(l.dlgbox.activeSelf);
        Assert.Empty(Shown(new[] { l.r8, l.l8, l.gas, l.brk, l.strng, l.psbtn, l.gearing, l.tieme }));
        Assert.False(l.MB.enabled);
        Assert.Equal(("7", "1"), (Effect, Music));
        // 3.875 s is 248 frames of 1/64 s, so the hint is expected to stay up through that time
        // and to be gone at 4 s.
        Engine.Play(3.875);
        Assert.True(l.instrct.activeSelf);
        Engine.Play(0.125);
        Assert.False(l.instrct.activeSelf);

        // Index 22 is one past the last of the 22 levels, and the test expects level 0; the edit
        // sets tutorialcheck before Start runs and removes cars[2].
        l = Begin(22, 1, scene => { PlayerPrefs.SetInt("tutorialcheck", 1); scene.cars[2] = null; });
        Assert.Equal(0, GamesConstant.currentlevel);
        Assert.Equal(new[] { "level 0" }, Shown(l.levels));
        Assert.Equal(l.CarPostion[0].transform.position, l.cars[1].transform.position);
        Assert.False(l.instrct.activeSelf);
    }

    [Fact]
    public void Ok_counts_down_then_hands_over_the_controls_and_a_pause_holds_the_count()
    {
        var l = Begin(0, 0);
        var body = l.gari.GetComponent<Rigidbody>();
        l.ok();
        Assert.False(l.dlgbox.activeSelf);
        Assert.True(l.counttext.activeSelf && body.isKinematic);
        l.onpause();
        // Pausing sets the time scale to 0, so these 5 seconds advance no scaled time and the
        // countdown does not move.
        Engine.Play(5);
        l.onresume();
        // Only the scaled time after resume counts: the controls are expected at 2.5 s, not at
        // 2.375 s.
        Engine.Play(2.375);
        Assert.True(l.counttext.activeSelf && body.isKinematic);
        Assert.False(l.MB.enabled);
        Engine.Play(0.125);
        Assert.Equal(8, Shown(new[] { l.r8, l.l8, l.gas, l.brk, l.strng, l.psbtn, l.gearing, l.tieme }).Length);
        Assert.True(l.MB.enabled);
        Assert.False(body.isKinematic || l.counttext.activeSelf);
    }

    [Fact]
    public void Pause_stops_time_and_resume_restores_it_with_the_top_left_banner_alone()
    {
        var l = Begin(0, 0);
        l.onpause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(l.pausepanel.activeSelf);
        Assert.False(l.pause.activeSelf || l.tieme.activeSelf);
        // SortedSet keeps the banners in name order, so BottomLeft comes before TopLeft.
        Assert.Equal(new[] { "BottomLeft", "TopLeft" }, AdsScript.banners);
        l.onresume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(l.pausepanel.activeSelf);
        Assert.True(l.pause.activeSelf && l.tieme.activeSelf);
        Assert.Equal(new[] { "TopLeft" }, AdsScript.banners);
    }

    [Fact]
    public void Next_saves_the_unlock_and_reloads_on_the_next_level_after_five_seconds()
    {
        var l = Begin(2, 1);
        l.next();
        Assert.Equal((3, 4, 4), (GamesConstant.currentlevel, PlayerPrefs.GetInt("UnlockLevel"), GamesConstant.vehicleselection));
        Assert.True(l.loooading.activeSelf);
        Assert.Equal(new[] { "Center" }, AdsScript.banners);
        Assert.Equal(1, admob.Admob.interstitials);
        // The reload is expected after 5 s: the old scene is still active after 312 frames and
        // gone by frame 320.
        Engine.Play(4.875);
        Assert.Same(l, Program.loader);
        Engine.Play(0.125);
        Assert.Empty(AdsScript.banners);
        Assert.Equal(new[] { "level 3" }, Shown(Program.loader.levels));
        Assert.Equal(Program.loader.CarPostion[3].transform.position, Program.loader.cars[1].transform.position);

        // Level 21 is the last one; next is expected to go back to level 0 and leave UnlockLevel
        // at 0.
        l = Begin(21, 0);
        l.next();
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockLevel"));
        Engine.Play(5);
        Assert.Equal(new[] { "level 0" }, Shown(Program.loader.levels));

        // A saved unlock of 9 is above what next would write for level 0, and the test expects it
        // to stay.
        Begin(0, 0, _ => PlayerPrefs.SetInt("UnlockLevel", 9)).next();
        Assert.Equal(9, PlayerPrefs.GetInt("UnlockLevel"));
    }

    [Fact]
    public void Play_again_rebuilds_the_same_level_without_the_hint()
    {
        Begin(2, 1).playagain();
        // A single frame carries out the scene load that playagain requested.
        Engine.Play(0);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialcheck"));
        Assert.Equal(new[] { "level 2" }, Shown(Program.loader.levels));
        Assert.False(Program.loader.instrct.activeSelf);
    }

    [Fact]
    public void Home_clears_the_banners_and_loads_the_loading_scene()
    {
        var l = Begin(2, 1);
        // Home is pressed with time paused; the scene load still happens, because Engine.Play
        // carries out a pending load whatever the scaled time.
        l.onpause();
        l.Home();
        Engine.Play(0);
        Assert.Equal((1, 1), (levelloader.r, admob.Admob.interstitials));
        Assert.Empty(AdsScript.banners);
        Assert.Equal("0", Music);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }
}
