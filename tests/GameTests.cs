/*
 * These xUnit tests play the example scene through Example.Run and check positions, label texts,
 * PlayerPrefs and the console output. The constructor captures the console, so "sound:" lines can
 * be searched. It also destroys every root object not kept by DontDestroyOnLoad, clears the stored
 * prefs in memory, turns sound on and builds the scene again. Time.time is never reset, so every
 * test starts at whatever time the previous one reached. Loop, Input, Time, PlayerPrefs and the
 * Console writer are all static, so tests must not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene from a new load, with no saved values.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Loop.LoadScene();
        // DeleteAll clears only the in-memory values. Once loaded, the file is never read again,
        // so a PlayerPrefs.txt left in the directory cannot leak into later tests.
        PlayerPrefs.DeleteAll();
        UserSettings.SoundEnabled = true;
        Example.Build();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Example.Run(line);
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Vector3 Runner => GameObject.Find("Player").transform.position;

    static string Hint => Find<Text>("Hint").text;

    /// <summary>
    /// Lists only active Spawners, so the prefabs under the inactive Prefabs object are left out.
    /// </summary>
    static float[] Sections() => UnityEngine.Object.FindObjectsOfType<Spawner>().Select(s => s.transform.position.z).OrderBy(z => z).ToArray();

    [Fact]
    public void Run_MovesForwardFasterShowsDistanceAndTheCameraFollows()
    {
        // 100 frames of 0.02 seconds.
        Run("wait 2");
        Assert.InRange(Find<Player>("Player").boost, 15.4f, 15.6f);
        Assert.InRange(Runner.z, 24f, 25f);
        Assert.Equal("24", Find<UILabel>("lDistance").text);
        Assert.Equal("24", Find<UILabel>("lBestDistance").text);
        // The camera began at z −8 with the runner at 0; SmoothFollow keeps that offset.
        Assert.Equal(-8f, GameObject.Find("Main Camera").transform.position.z - Runner.z, 3);
    }

    [Fact]
    public void Lanes_KeysAndButtonsMoveOneLaneAndALeftMoveFromTheRightStopsAtTheCentre()
    {
        Run("Player.RightPlayer", "wait 0.5");
        Assert.InRange(Runner.x, 1.99f, 2.11f);
        Run("A", "wait 0.5");
        // Exactly 0: a left move from the right lane ends at the centre, not in the left lane.
        Assert.Equal(0f, Runner.x);
        Run("Player.LeftPlayer", "wait 0.5");
        Assert.InRange(Runner.x, -2.11f, -1.99f);
    }

    [Fact]
    public void Jump_KeyAndButtonLiftTheRunnerAndItLands()
    {
        Run("Space", "wait 0.3");
        Assert.True(Runner.y > 3);
        Run("wait 1.5");
        Assert.Equal(3f, Runner.y);
        Run("Player.JumpPlayer", "wait 0.3");
        Assert.True(Runner.y > 3);
        Run("wait 1.5");
        Assert.Equal(3f, Runner.y);
    }

    [Fact]
    public void Moves_ANewMoveIsRefusedWhileAnotherIsUnderWay()
    {
        // The lane moves are sent 0.1 seconds into a jump and must be refused, so x stays 0.
        Run("Space", "wait 0.1", "D", "Player.LeftPlayer", "wait 0.5");
        Assert.Equal(0f, Runner.x);
        // Here a jump and a lane move are sent during a lane move and must be refused.
        Run("wait 1.5", "D", "wait 0.1", "Space", "Player.JumpPlayer", "A", "wait 0.5");
        Assert.Equal(3f, Runner.y);
        Assert.InRange(Runner.x, 1.99f, 2.11f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Bonus_SpinsCountsIsRemovedAndSoundsOnlyWithSoundOn(bool sound)
    {
        UserSettings.SoundEnabled = sound;
        GameObject bonus = GameObject.Find("bonus");
        Run("wait 0.76");
        // An up vector pointing along −x means the bonus has turned a quarter turn about z after
        // 38 frames.
        Assert.True(bonus.transform.up.x < -0.99f);
        Run("wait 0.5");
        Assert.Equal("1", Find<UILabel>("lScores").text);
        // The stub's == treats a destroyed object as equal to null.
        Assert.True(bonus == null);
        Assert.Equal(sound, output.ToString().Contains("sound: bonus"));
    }

    [Theory]
    [InlineData("A", "wood")]
    [InlineData("D", "ice")]
    public void Death_OnABlockStopsTheRunOnceShowsTheDeathScreenLaterAndRefusesTheJumpButton(string key, string sound)
    {
        Player player = Find<Player>("Player");
        Transform camera = GameObject.Find("Main Camera").transform;
        Run(key, "wait 2");
        Assert.Contains("sound: " + sound, output.ToString());
        // The buttons are UISprite stubs; their inherited enabled flags are read here.
        Assert.False(player.JumpBtn.enabled || player.LeftBtn.enabled || player.RightBtn.enabled);
        Assert.False(player.ProjectorPlayer.activeSelf);
        Assert.Null(player.man.transform.parent);
        Assert.False(Find<Rigidbody>("Sleg").isKinematic);
        Assert.All(UnityEngine.Object.FindObjectsOfType<Spawner>(), s => Assert.False(s.GetComponent<BoxCollider>().enabled));
        Assert.InRange(Find<UISprite>("BlackScreen").color.a, 0.1f, 0.3f);
        float z = Runner.z, cameraY = camera.position.y;
        // 1.8 seconds after the check the menu is still in Game; 2.2 seconds after, it shows Lost.
        Run("wait 1.8");
        Assert.Equal(NGameMenu.EMenuState.Game, NGameMenu.Instance.State);
        Run("wait 0.4");
        Assert.Equal(NGameMenu.EMenuState.Lost, NGameMenu.Instance.State);
        Assert.Equal(z, Runner.z);
        Assert.Equal(new[] { "0", "0", "19", "19" }, new[] { "dLscores", "dLbestScores", "dLdistance", "dlBestDistance" }.Select(n => Find<UILabel>(n).text));
        Run("Player.JumpPlayer", "wait 0.3");
        Assert.Equal(3f, Runner.y);
        Run("Space", "wait 0.3");
        Assert.True(Runner.y > 3);
        Assert.Equal(cameraY, camera.position.y);
        Run("wait 1.5"); // lands: Player.jump is static and outlives the scene
        string back = key == "A" ? "D" : "A";
        Run(back, "wait 0.5", back, "wait 0.5"); // slides into the other lane's block
        // Only the first block makes a sound; sliding into the second block makes none.
        Assert.Single(Regex.Matches(output.ToString(), "sound: "));
    }

    [Fact]
    public void BestValues_AreSavedWhenBeatenShownOnTheNextStartAndNeverLowered()
    {
        Run("wait 1");
        Assert.InRange(PlayerPrefs.GetFloat("hightDistance"), 11f, 12f);
        Run("wait 1", "D", "wait 3");
        float best = PlayerPrefs.GetFloat("hightDistance");
        Assert.True(best > 38);
        // PlayerPrefs is not cleared here, so the rebuilt scene starts with the values saved by
        // the first run.
        Loop.LoadScene();
        Example.Build();
        Run("D", "wait 2");
        Assert.Equal(best.ToString("N0"), Find<UILabel>("lBestDistance").text);
        // This best score of 1 was earned in the earlier run and is not lowered by this one.
        Assert.Equal("1", Find<Player>("Player").dLbestScores.text);
        Assert.Equal((1, best), (PlayerPrefs.GetInt("hightScores"), PlayerPrefs.GetFloat("hightDistance")));
    }

    [Fact]
    public void Track_SpawnsASectionAheadAndRemovesThePassedOne20sLater()
    {
        Run("wait 0.1");
        // After one frame, the live section at 0 has added one section 30 ahead.
        Assert.Equal(new[] { 0f, 30f }, Sections());
        Run("wait 20");
        Assert.Equal(30f, Sections()[0]);
        Assert.True(Sections().Length > 5);
    }

    [Fact]
    public void Track_SpawnerIgnoresCollidersOtherThanThePlayers()
    {
        GameObject.Find("Player").tag = "Untagged";
        Run("wait 1");
        Assert.Equal(new[] { 0f }, Sections());
    }

    [Fact]
    public void Bend_XGoesToMinus3AndYMovesTowardRandomTargets()
    {
        var bend = Find<VacuumShaders.CurvedWorld.CurvedWorld_Controller>("CurvedWorld");
        // 120 samples, one every half second: a minute of play in all.
        float[] ys = Enumerable.Range(0, 120).Select(i => { Run("wait 0.5"); return bend._V_CW_Bend_Y; }).ToArray();
        Assert.InRange(bend._V_CW_Bend_X, -3.05f, -2.95f);
        Assert.All(ys, y => Assert.InRange(y, -10.05f, 10.05f));
        // Each step is one sample minus the sample before it: ys[i] precedes the value taken from
        // the skipped sequence.
        float[] steps = ys.Skip(1).Select((y, i) => y - ys[i]).ToArray();
        Assert.True(steps.Any(d => d > 0) && steps.Any(d => d < 0));
    }

    [Fact]
    public void Tutorial_ShowsTheNamedKeysTintedEndsAtAKeyAndTheFlagIsClearedOnQuit()
    {
        Run("wait 0.02");
        TObjects panel = TObjects.inst;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(2f, panel._camera.depth);
        foreach (string key in new[] { "A", "D", "Space" })
            Assert.Equal(TutorialOsX.Instance.Color, panel.keyboard.FindChild(key).GetComponent<ActionKey>().mask.color);
        Assert.False(panel.mouse.gameObject.activeSelf);
        Run("A", "wait 0.02");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("OnlyFirstPlay"));
        // Quit also writes PlayerPrefs.txt into the working directory.
        Loop.Quit();
        Assert.Equal(0, PlayerPrefs.GetInt("OnlyFirstPlay"));
    }

    [Fact]
    public void Tutorial_EndsAfterItsTimerAndShowAndExitToggleIt()
    {
        // 245 frames: just under the 5-second timer.
        Run("wait 4.9");
        Assert.True(TObjects.inst.gameObject.activeSelf);
        Run("wait 0.2");
        Assert.False(TObjects.inst.gameObject.activeSelf);
        Run("Tutorial.Show");
        Assert.True(TObjects.inst.gameObject.activeSelf);
        Run("Tutorial.Exit");
        Assert.False(TObjects.inst.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(TutorialOsX._MouseEvents.Shift, true, false)]
    [InlineData(TutorialOsX._MouseEvents.Click, false, true)]
    [InlineData(TutorialOsX._MouseEvents.ShiftAndClick, true, true)]
    public void Tutorial_KeyboardAndMouseShowsTheSecondKeyboardAndTheMouseEvents(TutorialOsX._MouseEvents events, bool arrow, bool click)
    {
        // Set before the first frame, so the tutorial's Start sees these settings.
        TutorialOsX.Instance.settings = TutorialOsX.SETTINGS.KeybordAndMouse;
        TutorialOsX.Instance.MouseEvents = events;
        TObjects panel = TObjects.inst;
        panel.arrow.gameObject.SendMessage("PointerEnter");
        Assert.Equal("", Hint);
        Run("wait 0.02");
        Assert.False(panel.keyboard.gameObject.activeSelf);
        Assert.True(panel.secondKeyboard.FindChild("Space").gameObject.activeInHierarchy);
        Assert.Equal((arrow, click), (panel.arrow.gameObject.activeInHierarchy, panel.click.gameObject.activeInHierarchy));
        panel.arrow.gameObject.SendMessage("PointerEnter");
        Assert.Equal(arrow ? "Move the pointer" : "", Hint);
    }

    [Fact]
    public void Tutorial_ClearRestoresTheDefaultsAndNoneEndsAtOnce()
    {
        TutorialOsX tutorial = TutorialOsX.Instance;
        tutorial.TutorialTimer = 8;
        Run("Tutorial.Clear", "wait 0.02");
        Assert.Equal((true, 5f, 2, TutorialOsX.SETTINGS.None, TutorialOsX._MouseEvents.None), (tutorial.OnFirstPlay, tutorial.TutorialTimer, tutorial.CameraDepth, tutorial.settings, tutorial.MouseEvents));
        Assert.Equal(Color.white, tutorial.Color);
        Assert.Empty(tutorial.KeyboardEvents);
        Assert.False(TObjects.inst.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("OnlyFirstPlay"));
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void Tutorial_IsSkippedAfterTheFirstPlayUnlessOnFirstPlayIsOff(bool onFirstPlay, bool shown)
    {
        PlayerPrefs.SetInt("OnlyFirstPlay", 1);
        TutorialOsX.Instance.OnFirstPlay = onFirstPlay;
        Run("wait 0.02");
        // Find returns null for an inactive panel as well as a destroyed one.
        Assert.Equal(shown, GameObject.Find("TutorialPanel") != null);
    }

    [Fact]
    public void Hover_ShowsTheKeysActionAndLeavingClearsIt()
    {
        // Find returns the first active object named Space, so the hover reaches the first
        // keyboard's key; the second keyboard stays hidden.
        Run("wait 0.02", "Space.PointerEnter");
        Assert.Equal("Jump", Hint);
        Run("Space.PointerExit");
        Assert.Equal("", Hint);
    }
}
