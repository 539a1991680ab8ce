/*
 * Plays the example through Program.Command as a player would and checks the returned status
 * lines, the scene's objects and the sound lines written to the console. xUnit builds a new
 * instance for each test, so each test captures console output in its own writer, and Plays counts
 * the sound lines in it. Most tests begin with OpenGame, which starts at the loading screen and
 * waits until the game scene is open. Engine state is static and carries over between tests, so a
 * test that changes the quit flag or the volume sets them back at the end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter speaker = new StringWriter();

    public GameTests()
    {
        Console.SetOut(speaker);
    }

    // Types the commands into the example; returns its last screen line.
    static string Play(params string[] commands)
    {
        string screen = null;
        // Every command runs its own frames, but only the last command's status line is returned.
        foreach (string command in commands) screen = Program.Command(command);
        return screen;
    }

    static void OpenGame()
    {
        Program.Start();
        // That is 252 frames, and the loading test sees scene 1 after 1 + 1.1 + 1.7 + 0.3 = 4.1 s.
        Play("wait 4.2");
    }

    /// <summary>
    /// The camera is looked up on each use, because a restart builds a new one.
    /// </summary>
    static GameController Game => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>();

    /// <summary>
    /// This gives null once an object has been destroyed, which the tests rely on.
    /// </summary>
    static GameObject Named(string name) => GameObject.scene.FirstOrDefault(g => g.name == name);

    /// <summary>
    /// The match is on the line's end, so a cantPlace line does not count as place.
    /// </summary>
    int Plays(string clip) => speaker.ToString().Split('\n').Count(l => l.EndsWith("plays " + clip));

    [Fact]
    public void LoadingScreenFadesThenSpinsThenOpensTheGame()
    {
        Program.Start();
        Assert.Contains("title RGBA(0.5, 0.5, 0.5, 1) | event RGBA(0.5, 0.5, 0.5, 1) | spinner hidden", Play("wait 1"));
        Assert.Contains("title RGBA(0, 0, 0, 1) | event RGBA(0, 0, 0, 1) | spinner shown", Play("wait 1.1"));
        // The rotation is kept so the test can later check that the spinner turned.
        Quaternion turned = Named("Spinner").transform.rotation;
        Assert.StartsWith("scene 0", Play("wait 1.7"));
        Assert.NotEqual(turned, Named("Spinner").transform.rotation);
        Assert.StartsWith("scene 1", Play("wait 0.3"));
    }

    [Fact]
    public void EscapeOrPauseButtonPausesAndResumesAndTheSliderSetsTheSpeed()
    {
        OpenGame();
        Assert.Contains("scale 2", Play("speed 2"));
        Assert.Contains("pause menu shown | credits hidden | speed slider hidden", Play("esc"));
        Assert.Equal(0, Time.timeScale);
        // While the game is paused the slider is hidden, so the command is refused.
        Assert.StartsWith("the speed slider is not shown", Play("speed 3"));
        Assert.Contains("pause menu hidden | credits hidden | speed slider shown", Play("credits", "pause"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("pause menu shown", Play("pause"));
        Assert.Contains("pause menu hidden", Play("esc"));
    }

    [Fact]
    public void PauseMenuSetsVolumeShowsCreditsAndQuits()
    {
        OpenGame();
        Assert.StartsWith("the volume slider is not shown", Play("volume 0.5"));
        Assert.StartsWith("the credits button is not shown", Play("credits"));
        Assert.StartsWith("the quit button is not shown", Play("quit"));
        // The volume command is taken because the pause command's frame has already shown the
        // menu.
        Assert.Contains("volume 0.4", Play("pause", "volume 0.4"));
        Assert.Contains("credits shown", Play("credits"));
        Assert.Contains("credits hidden", Play("credits"));
        Assert.False(Application.hasQuit);
        Play("quit");
        Assert.True(Application.hasQuit);
        // The static state is put back so that later tests start unquit and at full volume.
        Application.hasQuit = false;
        AudioListener.volume = 1;
    }

    [Fact]
    public void RestartShowsTheLoadingScreenThenANewGame()
    {
        OpenGame();
        Play("population 7", "pause", "restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, SceneManager.loaded);
        Assert.Contains("population 0", Play("wait 4.2"));
    }

    [Fact]
    public void BuildingsArePickedMovedAndPlacedOrRefused()
    {
        OpenGame();
        // The Well button lies under (200, 100), and screen (500, 500) maps to world (500, 0,
        // 500).
        Play("mouse 200 100", "down", "mouse 500 500", "wait 0.1");
        Assert.Equal(1, Plays("pickup"));
        GameObject ghost = Named("Well ghost");
        Assert.Equal(new Vector3(500, 0, 500), ghost.transform.position);
        Assert.All(ghost.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
        Assert.Equal(2, ghost.GetComponentsInChildren<Collider>().Length);

        Play("up", "wait 0.5", "down", "up");
        Assert.Equal(new Vector3(500, 0, 500), Assert.Single(Game.wells).transform.position);
        Assert.Null(Named("Well ghost"));
        Assert.Equal(1, Plays("place"));

        // This spot is 4 units from the first well, so the placement is refused, cantPlace plays
        // and the ghost is dropped.
        Play("mouse 200 100", "down", "mouse 504 500", "wait 0.3", "up");
        Assert.Single(Game.wells);
        Assert.Null(Named("Well ghost"));
        Assert.Equal(1, Plays("cantPlace"));

        Play("mouse 200 100", "down", "mouse 600 500", "down", "up");
        Assert.Equal(2, Game.wells.Count);
        // A population of 5 unlocks the Market.
        Assert.Contains("enabled: Well Market", Play("population 5", "wait 0.1"));
        Play("mouse 400 100", "down", "mouse 700 300", "down", "up");
        Assert.Single(Game.markets);
    }

    [Fact]
    public void AQuickClickKeepsTheGhostAndNothingOrALockedButtonGrabsNothing()
    {
        OpenGame();
        Play("mouse 200 100", "down", "up", "mouse 300 300", "wait 1");
        Assert.NotNull(Named("Well ghost"));
        Play("down", "up");
        Assert.Single(Game.wells);

        // A click on empty ground, or on the Market while it is locked at population 0, picks
        // nothing up.
        Play("mouse 300 300", "down", "up", "mouse 700 700", "down", "up", "mouse 400 100", "down", "up");
        Assert.Equal(1, Plays("pickup"));
        Assert.Null(Named("Market ghost"));
    }

    [Fact]
    public void ButtonsUnlockWithPopulationAndLockWhenSupplyMeetsDemand()
    {
        OpenGame();
        Assert.EndsWith("enabled: Well", Play("wait 0.1"));
        Assert.Equal(1, Named("Well button").GetComponent<MeshRenderer>().material.color.a);
        Assert.Equal(0.3f, Named("Market button").GetComponent<MeshRenderer>().material.color.a);
        // The buttons stay unlocked after the population drops back to 1.
        Assert.EndsWith("enabled: Well Market School HealthCenter Theater", Play("population 500", "population 1", "wait 0.1"));

        // One market against a food demand of 10 locks the Market button, and lowering the demand
        // to 7 unlocks it again.
        Play("demand 0 10 0 0 0", "mouse 400 100", "down", "mouse 700 300", "down", "up");
        Assert.EndsWith("enabled: Well School HealthCenter Theater", Play("wait 0.1"));
        Assert.Equal(0.3f, Named("Market button").GetComponent<MeshRenderer>().material.color.a);
        Assert.EndsWith("enabled: Well Market School HealthCenter Theater", Play("demand 0 7 0 0 0", "wait 0.1"));
    }

    [Fact]
    public void SupplyIsCappedAndOnlyWellsPassWhenItEqualsDemand()
    {
        OpenGame();
        Play("population 5");
        // The buildings are added straight to the lists without being placed, because the lists
        // themselves are what count as supply.
        for (int i = 0; i < 4; i++) Game.wells.Add(new GameObject("well"));
        Game.markets.AddRange(new[] { new GameObject("market"), new GameObject("market") });

        Assert.EndsWith("enabled: Well", Play("demand 15 15 0 0 0", "wait 0.1"));
        Assert.EndsWith("enabled: Market", Play("demand 16 14 0 0 0", "wait 0.1"));
        Assert.Equal(0.2f, Named("Well button").GetComponent<MeshRenderer>().material.color.a);
    }

    [Fact]
    public void AmbientSoundPlaysAfterTenToThirtySecondsThenNotForThreeHundred()
    {
        OpenGame();
        float opened = Time.time;
        while (Plays("birds") == 0 && Time.time - opened < 31) Play("wait 0.5");
        float played = Time.time;
        // The scene opened a few frames before the wait ended.
        Assert.InRange(played - opened, 9.8, 30.5);
        // At speed 10, each wait 1 covers 10 s of game time, so about 30 waits reach 299 s.
        Play("speed 10");
        while (Time.time - played < 299) Play("wait 1");
        Assert.Equal(1, Plays("birds"));

        Timer timer = new GameObject("timer").AddComponent<Timer>();
        timer.Duration = 1;
        Assert.False(timer.Finished);
        timer.Run();
        Play("wait 0.2"); // 2 s of game time at speed 10
        Assert.True(timer.Finished);
        // Run resets the elapsed time, so Finished turns false at once.
        timer.Run();
        Assert.False(timer.Finished);
    }
}
