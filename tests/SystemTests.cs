/*
 * Drives whole game runs through GameRun and checks what the player would see: saving on quit and
 * restoring on a new launch, exit-time saving, camera dragging and bounds, quitting by key or
 * button, native callbacks and the global event dispatcher. Each test opens one or more GameRun
 * instances in using blocks. A run's Dir can be handed to a later GameRun.InGame to relaunch on
 * the same save files. Input goes through the static Engine, and EventDispatcher.GlobalDispatcher
 * returns one shared object, so the xUnit collection attribute keeps these tests from running in
 * parallel with others in "Game".
 */
using BFF;
using EventDispatch;
using UnityEngine;
using Xunit;

/// <summary>Saving, the camera, quitting, the native bridge, the event dispatcher and the asset manager test scene.</summary>
[Collection("Game")]
public class SystemTests
{
    /// <summary>
    /// Scene path of the first corridor; Content and the manager path below are built from it, so a
    /// rename in the scene breaks several assertions.
    /// </summary>
    const string Corridor = "SceneView/Mine/Corridor(Clone)";
    const string Content = Corridor + "/CorridorsContent(Clone)";


    /// <summary>What the player sees of the mine's state: coins, cash, floor, level and the three managers.</summary>
    static string Seen(GameRun run) => string.Join("|", run.Text("TopTile/Coin"), run.Text("TopTile/Cash"), run.Text(Content + "/Floor"),
        run.Text(Content + "/MineUpgradeBtn/Grade"), run.Show(Corridor + "/Manager(Clone)"), run.Show("ElevatorManager"), run.Show("CarManager"));

    /// <summary>
    /// Seen is read just before Quit and again after relaunching on the same Dir, so any field not
    /// restored makes the two strings differ.
    /// </summary>
    [Fact]
    public void QuitSavesTheMineAndANewLaunchRestoresIt()
    {
        string dir, before;
        using (var run = GameRun.InGame(prefs: GameRun.GuideDone))
        {
            Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
            run.Hire(Corridor + "/Manager(Clone)");
            run.Hire("ElevatorManager");
            run.Hire("CarManager");
            run.Wait(40);
            // Clicks the upgrade button at most 15 times, stopping as soon as the cash text is no
            // longer "0".
            for (int i = 0; i < 15 && run.Text("TopTile/Cash") == "0"; i++)
            {
                Assert.True(run.Click(Content + "/MineUpgradeBtn"));
            }
            before = Seen(run);
            dir = run.Dir;
            run.Quit();
        }
        // Fields in Seen's order: any coin count, cash 2, floor 1, level LV10, then the corridor
        // manager's shown state with its skill button.
        Assert.Matches(@"^\d+\.?\d*\|2\|1\|LV10\|Manager\(Clone\) animator\{Manager=\d+\} \[button\]\s+SkillBtn", before);
        using var again = GameRun.InGame(dir);
        Assert.Equal(before, Seen(again));
    }

    [Fact]
    public void WhilePlayingTheExitTimeIsSavedEverySecond()
    {
        using var run = GameRun.InGame(prefs: GameRun.GuideDone);
        run.Wait(2);
        // Two seconds in, the exit time must appear in PlayerPrefs within at most three more
        // seconds.
        run.Until(() => PlayerPrefs.GetInt("msg.game.exit.time") != 0, 3);
    }

    [Fact]
    public void ACorruptOrEmptySaveIsReadAsNoSave()
    {
        var dir = Directory.CreateTempSubdirectory("game").FullName;
        // Save files are named "UnityProjectData" plus the data type's name. One holds junk text
        // and one is empty, and both must load as if no save existed.
        File.WriteAllText(Path.Combine(dir, "UnityProjectData" + typeof(TopTitleData)), "not a save");
        File.WriteAllText(Path.Combine(dir, "UnityProjectData" + typeof(ManagerPersistence)), "");
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        // With no usable save the coin count falls back to its starting 10, and the log must hold
        // no exception.
        Assert.Equal("10", run.Text("TopTile/Coin"));
        Assert.DoesNotContain("Exception", run.Log);
    }

    [Fact]
    public void WithTheGuideUnfinishedQuitSavesOnlyTheExitTime()
    {
        using var run = GameRun.InGame();
        run.Quit();
        // Without GuideDone, quitting writes no UnityProjectData files, but the exit-time key
        // still reaches playerprefs.json.
        Assert.Empty(Directory.GetFiles(run.Dir, "UnityProjectData*"));
        Assert.Contains("msg.game.exit.time", File.ReadAllText(Path.Combine(run.Dir, "playerprefs.json")));
    }

    static float CameraY(GameRun run) => run.Find("Main Camera").transform.position.y;

    /// <summary>What the host's drag does: press, ten moves, release (screen pixels, x in the middle).</summary>
    static void Drag(GameRun run, float y1, float y2)
    {
        // The three flags go pressed, held, released: true/true/false on the first frame,
        // false/true/false while moving, false/false/true on the last.
        Engine.SetMouse(new Vector3(360, y1, 0), true, true, false);
        run.Step();
        for (int i = 1; i <= 10; i++)
        {
            // Step i of 10 lies i/10 of the way from y1 to y2. For 400 to 800, the fifth move is
            // at y 600.
            Engine.SetMouse(new Vector3(360, y1 + (y2 - y1) * i / 10f, 0), false, true, false);
            run.Step();
        }
        Engine.SetMouse(new Vector3(360, y2, 0), false, false, true);
        run.Step();
    }

    [Fact]
    public void DragMovesTheCameraWithInertiaAndTheCloudComesBackIn()
    {
        using var run = GameRun.InGame(prefs: GameRun.GuideDone);
        var camera = run.Find("Main Camera").GetComponent<Camera>();
        // The size and x checks below hold only for the 720 by 1280 screen the log reports.
        Assert.Contains("screenHeight:1280,width=720", run.Log);
        Assert.Equal(6.4f, camera.orthographicSize);
        Assert.Equal(-(7.2f - 5.634058f) / 2, camera.transform.position.x, 4);

        Drag(run, 400, 800);
        float released = CameraY(run);
        // At release the camera sits between -4.5 and -4.01. The one-second wait lets the inertia
        // carry it on to -4.8.
        Assert.InRange(released, -4.5f, -4.01f);
        run.Wait(1);
        Assert.Equal(-4.8f, CameraY(run), 2);
        // A quick tap, down and up in two frames, does not replay the drag's inertia.
        Engine.SetMouse(new Vector3(360, 800, 0), true, true, false);
        run.Step();
        Engine.SetMouse(new Vector3(360, 800, 0), false, false, true);
        run.Wait(1);
        Assert.Equal(-4.8f, CameraY(run), 2);

        var cloud = run.Find("Clouds/Cloud").transform;
        float x = cloud.position.x;
        // At most 2400 frames, that is 40 seconds at 60 per second. The loop stops early once the
        // run ends or the cloud stops moving left.
        for (int i = 0; i < 60 * 40 && run.Step() && cloud.position.x < x; i++)
        {
            // Each frame the cloud moves left by 1/240 to 1/120 of a unit, plus a small float
            // tolerance.
            Assert.InRange(x - cloud.position.x, 1 / 60f / 4 - 1e-5f, 1 / 60f / 2 + 1e-5f);
            x = cloud.position.x;
        }
        // The last leftward position lies within one frame's step of -6. After that the cloud is
        // placed back at local x 5 with some y from 0.24 to 3.3.
        Assert.InRange(x, -6.01f, -6f + 1 / 60f);
        Assert.Equal(5f, cloud.localPosition.x);
        Assert.InRange(cloud.localPosition.y, 0.24f, 3.3f);
    }

    [Fact]
    public void TheCameraStaysBetweenItsBoundsTheLowerGoing26DownPerFloorAndIsStillUnderADialog()
    {
        string dir;
        using (var run = GameRun.InGame(prefs: GameRun.GuideDone))
        {
            Drag(run, 100, 1200);
            run.Wait(1);
            // A long drag pins the camera at its bounds: -5 at one end and 0 at the other.
            Assert.Equal(-5f, CameraY(run), 4);
            Drag(run, 1200, 100);
            run.Wait(1);
            Assert.Equal(0f, CameraY(run), 4);
            Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
            Drag(run, 100, 1200);
            run.Wait(1);
            // After the coin button, the lower bound moves from -5 to -7.6, a further 2.6 down.
            Assert.Equal(-7.6f, CameraY(run), 4);

            Assert.True(run.Click("TopTile/Setting"));
            Drag(run, 1200, 100);
            // With the settings dialog open, the drag leaves the camera at -7.6.
            Assert.Equal(-7.6f, CameraY(run), 4);
            dir = run.Dir;
        }
        using var again = GameRun.InGame(dir);
        // On relaunch the idle income dialog has to be closed first. The lower bound of -7.6 is
        // still in force, so it came from the save.
        Assert.True(again.Click("UICanvas/IdleIncomeDialog(Clone)/CloseBtn"));
        again.Wait(1);
        Drag(again, 100, 1200);
        again.Wait(1);
        Assert.Equal(-7.6f, CameraY(again), 4);
    }

    [Fact]
    public void EscapeQuitsFromEachSceneAsDoesTheQuitButtonAndUmengHearsPauseResumeAndQuit()
    {
        using (var init = new GameRun())
        {
            init.Find("AppInit").SendMessage("OnApplicationPause", "True");
            Engine.PressKey(KeyCode.Escape);
            // A Step that returns false means the run has ended, here after Escape in the first
            // scene.
            Assert.False(init.Step());
            // The log must show Umeng hearing resume, then pause, then the kill in that order.
            Assert.Matches(@"Umeng onResume[\s\S]*Umeng onPause[\s\S]*Umeng onKillProcess", init.Log);
        }
        using (var loading = new GameRun())
        {
            loading.Until(() => loading.Find("LoadingCanvas/PrivacyDialog(Clone)") != null);
            Engine.PressKey(KeyCode.Escape);
            Assert.False(loading.Step());
            // Quitting from the privacy dialog must end the run before the game scene is loaded.
            Assert.DoesNotContain("LoadScene GameScene", loading.Log);
        }
        using (var game = GameRun.InGame())
        {
            Engine.PressKey(KeyCode.Escape);
            Assert.False(game.Step());
        }
        using var button = GameRun.InGame();
        Assert.True(button.Click("UICanvas/Quit"));
        Assert.False(button.Step());
    }

    [Fact]
    public void NativeCallbacksPostTheirMessagesAndEventsAndAFailedVideoToastsInTheAdDialog()
    {
        using var run = GameRun.InGame(prefs: GameRun.GuideDone);
        var messages = new List<string>();
        var messenger = GameSceneController.Instance.gameObject.GetContext().Get<Messenger>();
        // Each native callback posts a messenger message and a global dispatcher event. Both kinds
        // are collected in one list so their relative order is checked.
        messenger.Subscribe<string>("msg.ad.success", id => messages.Add("success " + id));
        messenger.Subscribe<string>("msg.ad.failure", id => messages.Add("failure " + id));
        string[] names = { "EVENT_REWARD_VIDEO_SUCCESS", "EVENT_REWARD_VIDEO_FAILED", "EVENT_APP_ENTER_FORGROUND", "EVENT_KAIPING_OVER_INFO" };
        EventDelegate listener = e => messages.Add(e.Type + " " + e.Value);
        foreach (var name in names)
        {
            EventDispatcher.GlobalDispatcher().AddListener(name, listener);
        }
        var native = run.Find("NativeCallback");
        native.SendMessage("RewardVideoSuccess", "X");
        native.SendMessage("RewardVideoFailure", "X");
        native.SendMessage("InterstitialAdShowSuccess", null);
        native.SendMessage("OnApplicationToForground", "30");
        native.SendMessage("NativeLoadingRealDismiss", null);
        foreach (var name in names)
        {
            // The same listener is removed from the global dispatcher here, so other tests don't
            // hear it.
            EventDispatcher.GlobalDispatcher().RemoveEventListener(name, listener);
        }
        // The reward video events carry an empty value, hence the trailing space, while the
        // foreground event carries "30". The interstitial callback adds nothing to the list.
        Assert.Equal(new[] { "success X", "EVENT_REWARD_VIDEO_SUCCESS ", "failure X", "EVENT_REWARD_VIDEO_FAILED ", "EVENT_APP_ENTER_FORGROUND 30", "EVENT_KAIPING_OVER_INFO " }, messages);

        Assert.True(run.Click("UICanvas/Promote"));
        // A failure whose source is "Promote" while the promote dialog is open shows a toast in
        // that dialog.
        native.SendMessage("RewardVideoFailure", "Promote");
        run.Step();
        Assert.Equal("广告展示失败！", run.Text("UICanvas/Toast(Clone)/ToastText"));
        Assert.True(run.Click("UICanvas/PromoteDialog(Clone)/ShowVedio"));
        run.Wait(1.5f);
        Assert.Contains("NativeAPI.showRewardVideo(Promote)", run.Log);
        Assert.StartsWith("3小时59分5", run.Text("UICanvas/PromoteDialog(Clone)/Time"));
        // Once the video has been shown, the ad manager no longer holds a reward video source.
        Assert.Null(AdManager.GetInstance().CurrentRewardVideoSource);
        Assert.DoesNotContain("Exception", run.Log);
    }

    /// <summary>
    /// Methods add a label and the event value to a list. The static list is shared by every
    /// instance and outlives the test.
    /// </summary>
    sealed class Listener
    {
        public static readonly List<string> HeardByStatic = new List<string>();
        public readonly List<string> Heard = new List<string>();
        public void First(IEvent e) => Heard.Add("first " + e.Value);
        public void Second(IEvent e) => Heard.Add("second " + e.Value);
        public static void Static(IEvent e) => HeardByStatic.Add("static " + e.Value);
    }

    [Fact]
    public void TheGlobalDispatcherCallsEachListenerOnceUntilRemoved()
    {
        var dispatcher = EventDispatcher.GlobalDispatcher();
        Assert.Same(dispatcher, EventDispatcher.GlobalDispatcher());
        Listener a = new Listener(), b = new Listener();
        dispatcher.AddListener("test.event", a.First);
        dispatcher.AddListener("test.event", a.Second); // a second method of the same object
        // Adding the same delegate twice keeps one entry, so "first 1" appears once.
        dispatcher.AddListener("test.event", a.First); // already there
        dispatcher.AddListener("test.event", b.Second);
        dispatcher.AddListener("test.event", Listener.Static); // no target
        Assert.True(dispatcher.DispatchEvent(new EventDispatch.Event("test.event", "1")));
        // DispatchEvent returns false for a type with no listeners.
        Assert.False(dispatcher.DispatchEvent(new EventDispatch.Event("test.other", "x")));
        dispatcher.RemoveEventListener("test.event", a.Second);
        // Removing a method that was never added changes nothing, so b still hears "2".
        dispatcher.RemoveEventListener("test.event", b.First); // never added: b.Second stays
        Assert.True(dispatcher.DispatchEvent(new EventDispatch.Event("test.event", "2")));
        dispatcher.RemoveEventListener("test.event", a.First);
        dispatcher.RemoveEventListener("test.event", b.Second);
        dispatcher.RemoveEventListener("test.event", Listener.Static);
        Assert.False(dispatcher.DispatchEvent(new EventDispatch.Event("test.event", "3")));
        dispatcher.AddListener("test.event", a.First);
        dispatcher.RemoveEventListenerAll("test.event");
        Assert.False(dispatcher.DispatchEvent(new EventDispatch.Event("test.event", "4")));
        // a's list is sorted before comparing, so only which calls happen is checked and not their
        // order.
        Assert.Equal(new[] { "first 1", "first 2", "second 1" }, a.Heard.OrderBy(h => h));
        Assert.Equal(new[] { "second 1", "second 2" }, b.Heard);
        Assert.Equal(new[] { "static 1", "static 2" }, Listener.HeardByStatic);
    }

    [Fact]
    public void AssetManagerTestLoadsTheLoadingSceneThenSpawnsThePlayers()
    {
        using var run = new GameRun("AssetManagerTest");
        // The run copies "content/must/pack.bin" into "cache/must". Its 7 bytes come from the
        // length of "preload".
        Directory.CreateDirectory(Path.Combine(run.Dir, "content", "must"));
        File.WriteAllText(Path.Combine(run.Dir, "content", "must", "pack.bin"), "preload");
        // Counts the lines of the scene listing that equal the name once trailing spaces are
        // dropped.
        int Count(string name) => run.Show().Split('\n').Count(l => l.TrimEnd() == name);
        run.Until(() => Count("Default(Clone)") > 0);
        Assert.Contains("UILoadingView preload 7 bytes", run.Log);
        Assert.True(File.Exists(Path.Combine(run.Dir, "cache", "must", "pack.bin")));
        Assert.Null(run.Find("UILoading"));
        var men = new List<int>();
        for (int i = 0; i < 12; i++)
        {
            men.Add(Count("Man(Clone)"));
            run.Step();
        }
        // Three Man clones exist on the first frame after the Default clone appears. One more is
        // added each frame until twelve, and then the count stays at twelve.
        Assert.Equal(new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 12, 12 }, men);
        Assert.Equal(1, Count("Default(Clone)"));
        Assert.NotNull(run.Find("AssetManagerTest"));
    }
}
