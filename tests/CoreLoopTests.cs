// The core loop as a new player meets it in the host's scenes, one test a job, then
// the rules it rests on, through the game's own models.
using System.Collections.Generic;
using System.Diagnostics;
using BFF;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class CoreLoopTests
{
    /// <summary>
    /// Paths in the host's scenes, as Find, Click and Text take them; "(Clone)" marks an object
    /// made by Instantiate. Floor1 ends with "/" so a child name can be appended to it.
    /// </summary>
    const string Privacy = "LoadingCanvas/PrivacyDialog(Clone)";
    const string Description = "LoadingView/Description";
    const string Floor1 = "SceneView/Mine/Corridor(Clone)/CorridorsContent(Clone)/";

    /// <summary>A new save folder holding what the seed makes the game save (its models, XmlOperationUtil).</summary>
    static string Saved(System.Action seed)
    {
        // The temporary folder must be in GAME_DATA_DIR before Engine.Reset runs, so that the
        // seed's models write their saves into this run's folder and not into a folder left over
        // from an earlier test.
        var dir = Directory.CreateTempSubdirectory("game").FullName;
        System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        seed();
        return dir;
    }

    static void Save(object data) => XmlOperationUtil.GetInstance().WriteXML(data, data.GetType());

    /// <summary>Saved corridors built by the corridor model: grades[i] is floor i+1's grade.</summary>
    static CorridorModel Corridors(params int[] grades)
    {
        // A new corridor starts at grade 1, so floor i gets grades[i-1] - 1 upgrades. For example,
        // Corridors(10, 1) upgrades floor 1 nine times, to LV10, and leaves floor 2 at LV1.
        var model = new CorridorModel();
        for (int floor = 1; floor <= grades.Length; floor++)
        {
            model.AddCorridor();
            for (int g = 1; g < grades[floor - 1]; g++) model.Upgrade(floor);
        }
        model.Save(null, null);
        return model;
    }

    /// <summary>
    /// Counts the lines of a Show dump that start with the name. A second sibling shown as
    /// "Corridor(Clone)#2" still starts with "Corridor(Clone)", so it is counted too.
    /// </summary>
    static int Count(string shown, string name) => shown.Split('\n').Count(l => l.Trim().StartsWith(name));

    /// <summary>
    /// Any exception the stub engine catches, such as one in a coroutine, is logged as "Exception:
    /// ...", so this check also catches failures that never reach the test.
    /// </summary>
    static void NoException(GameRun run) => Assert.DoesNotContain("Exception", run.Log);

    [Fact]
    public void Start_ServicesLogAndTheLoadingSceneGetsItsController()
    {
        using var run = new GameRun();
        run.Until(() => run.Find("SceneController") != null && run.Log.Contains("[BFF] LoadingScene"));
        Assert.NotNull(run.Find("SceneController").GetComponent<LoadingSceneControll>());
        // After start-up, the test expects the AppInit object to be gone.
        Assert.Null(run.Find("AppInit"));
        foreach (var line in new[] { "Bugly init", "Umeng start appkey umeng", "Umeng event launch", "[BFF] LoadScene LoadingScene" })
            Assert.Contains(line, run.Log);
        NoException(run);
    }

    [Fact]
    public void Privacy_FirstLaunchOnly_PolicyAndTermsOpenTheWebView_AgreeGoesOn_ExitQuits()
    {
        string dir;
        using (var run = new GameRun())
        {
            dir = run.Dir;
            run.Until(() => run.Find(Privacy) != null);
            // A short wait lets the first-launch defaults be written before the sound preferences
            // are read.
            run.Wait(0.1f);
            Assert.Equal(("True", "True"), (PlayerPrefs.GetString("settingdialog.bgm.status"), PlayerPrefs.GetString("settingdialog.sound.status")));
            Assert.True(run.Click(Privacy + "/PrivacyPolicy"));
            Assert.True(run.Click(Privacy + "/ServiceAgreement"));
            Assert.Contains("NativeAPI.showWebViewByUrl(" + PrivacyView.PRIVACY_URL + ")", run.Log);
            Assert.Contains("NativeAPI.showWebViewByUrl(" + PrivacyView.SERVICE_URL + ")", run.Log);
            // A full second without Agree must still leave the game scene (TopTile) unloaded.
            run.Wait(1);
            Assert.Null(GameObject.Find("TopTile"));
            Assert.True(run.Click(Privacy + "/Agree"));
            run.Until(() => GameObject.Find("TopTile") != null);
            NoException(run);
        }
        // The same folder keeps the saved agreement, so the second launch must reach the game
        // scene without any click.
        using (var again = new GameRun(dir: dir))
        {
            again.Until(() => GameObject.Find("TopTile") != null); // with no click
            NoException(again);
        }
        // A fresh folder has no agreement saved, so the dialog shows again. Exit must end the run,
        // and the next Step returning false is taken as the sign of that.
        using var exit = new GameRun();
        exit.Until(() => exit.Find(Privacy) != null);
        exit.Wait(0.1f);
        Assert.True(exit.Click(Privacy + "/Exit"));
        Assert.False(exit.Step());
    }

    [Fact]
    public void Preload_ShowsTheSizeAndProgressOfTheMustFiles_ThenGameSceneHalfASecondLater()
    {
        var dir = Directory.CreateTempSubdirectory("game").FullName;
        Directory.CreateDirectory(Path.Combine(dir, "content/must/sub"));
        // The must files are 1 MiB and 0.5 MiB, one of them in a subfolder, which makes the "1.5
        // M" total in the description.
        File.WriteAllBytes(Path.Combine(dir, "content/must/a.bin"), new byte[1 << 20]);
        File.WriteAllBytes(Path.Combine(dir, "content/must/sub/b.bin"), new byte[1 << 19]);
        using (var run = new GameRun(dir: dir, prefs: ("msg.game.first.agree.privacy", "True")))
        {
            run.Until(() => !string.IsNullOrEmpty(run.Text(Description)));
            Assert.Equal("Downloading 1.5 M", run.Text(Description));
            Assert.Contains("Progress slider=0/1", run.Show("LoadingView"));
            // The first change moves the bar to 0.5, which matches one of the two files done. The
            // byte share would be about 0.67 (1 MiB of 1.5 MiB).
            run.Until(() => !run.Show("LoadingView").Contains("slider=0/"));
            var clock = Stopwatch.StartNew();
            Assert.Contains("Progress slider=0.5/1", run.Show("LoadingView"));
            Assert.Null(GameObject.Find("SceneView"));
            run.Until(() => GameObject.Find("SceneView") != null);
            // The scene must change about half a second after that point. The upper bound leaves
            // slack for slow machines.
            Assert.InRange(clock.Elapsed.TotalSeconds, 0.45, 3);
            // The nested file must be copied into the cache with the same relative path and size.
            Assert.Equal(1 << 19, new FileInfo(Path.Combine(dir, "cache/must/sub/b.bin")).Length);
            NoException(run);
        }
        // What is in the cache is not fetched again.
        using var again = new GameRun(dir: dir);
        again.Until(() => !string.IsNullOrEmpty(again.Text(Description)));
        Assert.Equal("Downloading 0 M", again.Text(Description));
    }

    [Fact]
    public void GameScene_NewGameHasTenCoinsAndTheGuide_ASaveIsBuiltBack()
    {
        using (var run = GameRun.InGame())
        {
            // A save folder with nothing in it starts at 10 coins, with the guide mask showing and
            // no corridors built.
            Assert.Equal("10", run.Text("TopTile/Coin"));
            Assert.NotNull(GameObject.Find("UICanvas/NoviceGuidance/Mask(Clone)"));
            Assert.Equal(0, Count(run.Show("SceneView/Mine"), "Corridor(Clone)"));
            NoException(run);
        }
        var dir = Saved(() =>
        {
            // Corridors(10, 1) gives floor 1 LV10 and floor 2 LV1. One manager per corridor makes
            // the 2 managers. The 4 miners are 3 on the LV10 floor and 1 on LV1, as the upgrade
            // test shows a third miner arriving at LV10.
            Corridors(10, 1);
            Save(new TopTitleData { Coins = 1234, SuperCash = 7 });
            Save(new GroundData { GroundWarehourse = 50 });
        });
        // GuideDone skips the novice guide, which is why the guide mask must be absent from this
        // save.
        using var saved = GameRun.InGame(dir, GameRun.GuideDone);
        var mine = saved.Show("SceneView/Mine");
        Assert.Equal((2, 2, 4), (Count(mine, "Corridor(Clone)"), Count(mine, "Manager(Clone)"), Count(mine, "Miner(Clone)")));
        Assert.Equal("LV10", saved.Text(Floor1 + "MineUpgradeBtn/Grade"));
        Assert.Equal("2", saved.Text("SceneView/Mine/Corridor(Clone)#2/CorridorsContent(Clone)/Floor"));
        Assert.Equal(("1234", "7", "50"), (saved.Text("TopTile/Coin"), saved.Text("TopTile/Cash"), saved.Text("GroundWarehourse/Text")));
        Assert.Equal(("LV1", "LV1"), (saved.Text("Elevator/Upgrade/Grade"), saved.Text("Car/Upgrade/Grade")));
        Assert.Null(GameObject.Find("UICanvas/NoviceGuidance/Mask(Clone)"));
        NoException(saved);
    }

    [Fact]
    public void BuyCorridor_WithCoinsAndWithCash_NotEnoughShowsAToast()
    {
        var dir = Saved(() => Save(new TopTitleData { Coins = 1010, SuperCash = 10 }));
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
        // 1010 coins minus a cost of 10 leaves 1000, and the next corridor then costs 1000 coins.
        Assert.Equal(("1000", "1000"), (run.Text("TopTile/Coin"), run.Text("CorridorBottom/UseCoinBtn/CostCoins")));
        Assert.True(run.Click("CorridorBottom/UseCashBtn"));
        // Buying with cash spends all 10 cash and builds floor 2. After that, the coin price of
        // the next corridor rises to 30000.
        Assert.Equal(("0", "30000"), (run.Text("TopTile/Cash"), run.Text("CorridorBottom/UseCoinBtn/CostCoins")));
        Assert.Equal("2", run.Text("SceneView/Mine/Corridor(Clone)#2/CorridorsContent(Clone)/Floor"));

        // Now both buttons must fail. The cash toast comes first, it is gone after 3 s, and then
        // the coin toast shows. The corridor count and both balances stay unchanged.
        run.Click("CorridorBottom/UseCashBtn");
        Assert.Equal("现金不足", run.Text("UICanvas/Toast(Clone)/ToastText"));
        run.Wait(3);
        Assert.Null(run.Find("UICanvas/Toast(Clone)"));
        run.Click("CorridorBottom/UseCoinBtn");
        Assert.Equal("金币不足", run.Text("UICanvas/Toast(Clone)/ToastText"));
        Assert.Equal(2, Count(run.Show("SceneView/Mine"), "Corridor(Clone)"));
        Assert.Equal(("1000", "0"), (run.Text("TopTile/Coin"), run.Text("TopTile/Cash")));
        NoException(run);
    }

    [Fact]
    public void Miner_AClickedMinerBringsItsLoadToTheFloorOnce()
    {
        var dir = Saved(() => Corridors(1));
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        const string miner = "SceneView/Mine/Corridor(Clone)/Miner(Clone)";
        // Click returns true when it hit something. Miner=2 on the animator is the walking state
        // the click starts.
        Assert.True(run.Click(miner));
        Assert.Contains("animator{Miner=2}", run.Show(miner));
        run.Click(miner); // already on its way: no second trip
        // The load lands between 5.5 s and 5.8 s after the click. Six more seconds with no new
        // total show that a miner which is not clicked again makes no second trip.
        run.Wait(5.5f);
        Assert.Equal("0", run.Text(Floor1 + "MineCoin"));
        run.Wait(0.3f);
        Assert.Equal("35.01", run.Text(Floor1 + "MineCoin"));
        run.Wait(6);
        Assert.Equal("35.01", run.Text(Floor1 + "MineCoin"));
        NoException(run);
    }

    [Fact]
    public void Elevator_ATapBringsTheFloorsCoinsUpToTheGround()
    {
        var dir = Saved(() =>
        {
            var corridors = Corridors(1);
            // The save gives floor 1 100 coins for the cage to collect. Save is called again so
            // the changed count is written.
            corridors.Alldatas()[0].CoinCount = 100;
            corridors.Save(null, null);
        });
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        Assert.False(run.Find("GroundWarehourse/Green").activeSelf);
        Assert.True(run.Click("Elevator/Cage"));
        // After 3.1 s the cage is down at floor 1's height (y -1.95). At 3.6 s the floor is empty
        // but the ground is still 0, because the coins are still in the cage.
        run.Wait(3.1f);
        Assert.Equal(-1.95f, run.Find("Elevator/Cage").transform.localPosition.y, 2);
        run.Wait(0.5f);
        Assert.Equal("0", run.Text(Floor1 + "MineCoin"));
        Assert.Equal("0", run.Text("GroundWarehourse/Text"));
        // At 7.1 s the cage is back up (y 1) and has unloaded, which turns the ground indicator
        // from red to green.
        run.Wait(3.5f);
        Assert.Equal(1f, run.Find("Elevator/Cage").transform.localPosition.y, 2);
        Assert.Equal("100", run.Text("GroundWarehourse/Text"));
        Assert.True(run.Find("GroundWarehourse/Green").activeSelf);
        Assert.False(run.Find("GroundWarehourse/Red").activeSelf);
        NoException(run);
    }

    [Fact]
    public void Car_ATapTakesTheGroundCoinsToTheTopBar()
    {
        var dir = Saved(() => Save(new GroundData { GroundWarehourse = 100 }));
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        Assert.Equal("100", run.Text("GroundWarehourse/Text"));
        Assert.True(run.Click("Car/Cart"));
        run.Click("Car/Cart"); // already loading: no second trip
        run.Wait(1);
        // A new game's 10 coins plus the ground's 100 make 110. After 1 s the cart has loaded but
        // not yet delivered.
        Assert.Equal(("0", "10"), (run.Text("GroundWarehourse/Text"), run.Text("TopTile/Coin")));
        Assert.True(run.Find("GroundWarehourse/Red").activeSelf);
        run.Wait(2.5f);
        Assert.Equal("110", run.Text("TopTile/Coin"));
        NoException(run);
    }

    [Fact]
    public void Upgrades_ChangeLevelCostAndSpeed_AndEveryFifthCorridorLevelAddsAMiner()
    {
        // With 100000 coins every upgrade is affordable. LV9 has 2 miners, and the upgrade to LV10
        // both adds the third miner and reaches the first cash band end.
        var dir = Saved(() => { Corridors(9); Save(new TopTitleData { Coins = 100000 }); });
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        var before = (run.Text(Floor1 + "MineUpgradeBtn/NeedCoin"), run.Text(Floor1 + "MineSpeed"));
        Assert.Equal(2, Count(run.Show("SceneView/Mine"), "Miner(Clone)"));
        Assert.True(run.Click(Floor1 + "MineUpgradeBtn"));
        Assert.Equal("LV10", run.Text(Floor1 + "MineUpgradeBtn/Grade"));
        Assert.NotEqual(before, (run.Text(Floor1 + "MineUpgradeBtn/NeedCoin"), run.Text(Floor1 + "MineSpeed")));
        Assert.Equal(3, Count(run.Show("SceneView/Mine"), "Miner(Clone)"));
        Assert.Equal("2", run.Text("TopTile/Cash")); // the end of the first cash band pays 2

        var elevatorSpeed = run.Text("GroundWarehourse/ElevatorSpeed");
        Assert.True(run.Click("Elevator/Upgrade"));
        Assert.Equal(("LV2", "686.4"), (run.Text("Elevator/Upgrade/Grade"), run.Text("Elevator/Upgrade/NeedCoin")));
        Assert.NotEqual(elevatorSpeed, run.Text("GroundWarehourse/ElevatorSpeed"));

        Assert.True(run.Click("Car/Upgrade"));
        Assert.Equal(("LV2", "729.3", "72.88/秒"), (run.Text("Car/Upgrade/Grade"), run.Text("Car/Upgrade/NeedCoin"), run.Text("GeneralWarehouse/CarSpeed")));
        // The coins left are 100000 minus the three upgrades just made: 100000 - 38.57 - 573.33 -
        // 609.17 = 98778.93.
        Assert.Equal("98778.93", run.Text("TopTile/Coin")); // 100000 - 38.57 - 573.33 - 609.17
        NoException(run);
    }

    // ---------- the rules of the loop, through the game's models ----------

    static void Frames(float seconds)
    {
        // Sixty engine steps per simulated second, driven directly without a GameRun. Frames(10)
        // is 600 steps.
        for (int i = 0; i < seconds * 60; i++) Engine.Step(GameRun.Frame);
    }

    [Fact]
    public void Elevator_GoesUpWhenFullOrPastTheLastFloor_AWaitingCarTakesAtMostItsCapacity()
    {
        Saved(() =>
        {
            var corridors = Corridors(1, 1);
            corridors.Alldatas()[0].CoinCount = 1000;
            corridors.Alldatas()[1].CoinCount = 50;
            corridors.Save(null, null);
        });
        // The manager pools start empty, so only the posted clicks move the elevator and the car.
        // The subscriptions keep the last value each view update carried.
        MineManagerPool.getInstance().InitPool(new List<ManagerData>());
        CarManagerPool.getInstance().InitPool(new List<ManagerData>());
        ElevatorManagerPool.getInstance().InitPool(new List<ManagerData>());
        var messenger = new Messenger();
        BigDecimal ground = 0, top = 0;
        var floors = new Dictionary<int, BigDecimal>();
        messenger.Subscribe<BigDecimal>("msg.ground.view.update", v => ground = v);
        messenger.Subscribe<BigDecimal>("msg.top.coin.view.update", v => top = v);
        messenger.Subscribe<IntAndBigDecimal>("msg.corridors.coins.count.ui", v => floors[v.Data1] = v.Data2);
        // The model is not kept in a variable. It is reached only through the messenger it is
        // given.
        new GameModel(messenger);

        messenger.Post("msg.car.on.click", true); // nothing on the ground: the car waits for it
        messenger.Post("msg.elevator.on.click", true);
        Frames(1);
        messenger.Post("msg.elevator.on.click", true); // on its way: ignored
        // Down 3 s, loads its capacity 595.41 from floor 1 in 2 s, so it is full: up 3 s, unload 2 s.
        Frames(10);
        // Floor 1 had 1000, so 1000 - 595.41 leaves 404.59. Floor 2 has sent no update yet, so the
        // default of 50 stands for "untouched".
        Assert.Equal(("404.59", "50", "595.41"), (floors[1].ToString(), floors.GetValueOrDefault(2, 50).ToString(), ground.ToString()));
        // The waiting car set off at once: it loads its capacity 539.94 in 2 s and leaves the rest.
        Frames(2);
        Assert.Equal(("55.46", "10"), (ground.ToString(), top.ToString()));
        Frames(2);
        // 10 starting coins plus the car's capacity of 539.94 make 549.94.
        Assert.Equal("549.94", top.ToString());

        messenger.Post("msg.car.on.click", true); // less than its capacity: it takes all there is
        Frames(5);
        // The second trip takes the whole remainder. The top total becomes 10 + 595.41 = 605.41,
        // which is all the elevator brought up.
        Assert.Equal(("0", "605.41"), (ground.ToString(), top.ToString()));

        // Floor 1 no longer fills it, so it goes on to floor 2, the last one, and then up.
        messenger.Post("msg.elevator.on.click", true);
        Frames(20);
        // 404.59 from floor 1 plus 50 from floor 2 make the 454.59 on the ground, and both floors
        // end at 0.
        Assert.Equal(("0", "0", "454.59"), (floors[1].ToString(), floors[2].ToString(), ground.ToString()));
    }

    [Fact]
    public void Upgrades_WithoutEnoughCoins_ChangeNothingButAToast()
    {
        var dir = Saved(() => { Corridors(1); Save(new TopTitleData { Coins = 5 }); });
        using var run = GameRun.InGame(dir, GameRun.GuideDone);
        // The screen is a concatenated dump of every panel an upgrade could change. Equal dumps
        // before and after prove nothing moved, apart from the toast under UICanvas.
        string Screen() => string.Concat(new[] { "TopTile", "SceneView", "Elevator", "GroundWarehourse", "Car", "GeneralWarehouse" }.Select(run.Show));
        var before = Screen();
        Assert.True(run.Click(Floor1 + "MineUpgradeBtn"));
        Assert.Equal("金币不足", run.Text("UICanvas/Toast(Clone)/ToastText"));
        Assert.True(run.Click("Elevator/Upgrade"));
        Assert.True(run.Click("Car/Upgrade"));
        Assert.Equal(before, Screen());
        NoException(run);
    }

    [Fact]
    public void Corridor_UpgradePaysCashAtEachBandEnd_ThenTheBarStartsOverInTheNextBand()
    {
        Saved(() => { });
        var corridors = new CorridorModel();
        corridors.AddCorridor();
        var paid = new Dictionary<int, int>();
        for (int grade = 2; grade <= 40; grade++)
        {
            int cash = corridors.Upgrade(1);
            if (cash != 0) paid[grade] = cash;
            // The band from grade 10 to 40 is 30 levels, so grade 25 is 15 in and the bar is at
            // 0.5. AddCashNumber gives 4, the cash this band pays at its end.
            if (grade == 25) Assert.Equal((0.5f, 4), (corridors.ProgressPercent(1), corridors.AddCashNumber(1)));
        }
        // Only the band ends pay: 2 cash at grade 10 and 4 at grade 40.
        Assert.Equal(new Dictionary<int, int> { [10] = 2, [40] = 4 }, paid);
        Assert.Equal(0f, corridors.ProgressPercent(1)); // an upgrade onto a band end empties the bar
        corridors.Upgrade(1);
        // Grade 41 shows 0.025, which is 1/40, one level into the next band. That band still pays
        // 4.
        Assert.Equal((0.025f, 4), (corridors.ProgressPercent(1), corridors.AddCashNumber(1)));
    }
}
