// Managers, skills, settings, toasts and the novice guide as a new
// player meets them in the host's scenes, then the manager pool and skill state rules they rest on.
using System;
using System.Collections.Generic;
using BFF;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the "Game" collection, so it never runs alongside the other scene and prefs tests.
/// </summary>
[Collection("Game")]
public class ManagerGuideTests
{
    const string Dialog = "UICanvas/ManagerDialog(Clone)";
    const string Floor1 = "SceneView/Mine/Corridor(Clone)";
    /// <summary>
    /// The manager slot of the first floor. Tapping it opens the dialog for that floor's pool.
    /// </summary>
    const string Slot1 = Floor1 + "/Manager(Clone)";
    /// <summary>
    /// The first waiting-manager row. The tests reach the second row by adding "#2".
    /// </summary>
    const string Row = Dialog + "/ListView/ManagerDialogItem(Clone)";

    /// <summary>
    /// A missing object counts as not shown, so destroyed dialogs need no separate check.
    /// </summary>
    static bool Shown(GameRun run, string path) => run.Find(path)?.activeInHierarchy == true;

    static double Num(GameRun run, string path) => double.Parse(run.Text(path).Replace("/秒", ""));

    /// <summary>
    /// Counts the rows as lines of the list's dump that are exactly the row name, so the rows'
    /// children are not counted.
    /// </summary>
    static int Rows(GameRun run) => run.Show(Dialog + "/ListView").Split('\n').Count(l => l.Trim() == "ManagerDialogItem(Clone)");

    static string Sprite(GameRun run, string path) => run.Find(path).GetComponent<UnityEngine.UI.Image>().sprite.name;

    /// <summary>
    /// Closing animates before the dialog is destroyed, so this waits for it to be gone.
    /// </summary>
    static void Close(GameRun run)
    {
        Assert.True(run.Click(Dialog + "/CloseBtn"));
        run.Until(() => run.Find(Dialog) == null);
    }


    /// <summary>
    /// Walks one slot through a free hire, a refused hire, a paid hire, a swap and a dismissal. It
    /// then hires the elevator and car managers and lets the mine run untouched.
    /// </summary>
    [Fact]
    public void SlotOpensItsPoolsDialog_HireSwapDismiss_AndHiredSlotsRunByThemselves()
    {
        using var run = GameRun.InGame(prefs: GameRun.GuideDone);
        Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
        Assert.True(run.Click(Slot1));
        // When opened first, the dialog shows the floor title, a cost of 0 and no current manager.
        Assert.Equal(("矿层1主管", "0", false), (run.Text(Dialog + "/Title"), run.Text(Dialog + "/AssignBtn/AssignCost"), Shown(run, Dialog + "/CurManager")));

        Assert.True(run.Click(Dialog + "/AssignBtn")); // the first is free and goes to work
        string first = run.Text(Dialog + "/CurManager/Name");
        // The second hire costs 100, following the 0, 100, 400, 1600 steps. The slot now has a
        // skill button.
        Assert.Equal(("100", true), (run.Text(Dialog + "/AssignBtn/AssignCost"), Shown(run, Slot1 + "/SkillBtn")));
        Assert.True(run.Click(Dialog + "/AssignBtn")); // 0 coins: refused
        // The refused hire shows a toast and adds no waiting row.
        Assert.Equal(("金币不足", 0), (run.Text("UICanvas/Toast(Clone)/ToastText"), Rows(run)));

        TopTitileGameModel.Instance.AddSumCoins(500);
        Assert.True(run.Click(Dialog + "/AssignBtn")); // the slot is taken: a row
        // 500 coins less the 100 paid leaves 400, and the next hire costs 400.
        Assert.Equal(("400", "400"), (run.Text("TopTile/Coin"), run.Text(Dialog + "/AssignBtn/AssignCost")));
        string second = run.Text(Row + "/ManagerName");
        Assert.True(run.Click(Row + "/EmployBtn")); // swaps
        // The swap puts the waiting manager to work and sends the working one to the row.
        Assert.Equal((second, first), (run.Text(Dialog + "/CurManager/Name"), run.Text(Row + "/ManagerName")));

        Assert.True(run.Click(Dialog + "/CurManager/CancelBtn"));
        // The dismissed manager joins the end of the waiting list, so it is the second row.
        Assert.Equal((false, 2, second), (Shown(run, Dialog + "/CurManager"), Rows(run), run.Text(Row + "#2/ManagerName")));
        // The slot's dump shows only the slot itself, with no skill button or countdown child.
        Assert.Equal("Manager(Clone) animator{Manager=1} [button]", run.Show(Slot1).Trim()); // empty, no skill button

        Assert.True(run.Click(Dialog + "/CloseBtn"));
        run.Wait(0.3f);
        // Three tenths of a second into closing the dialog is still there but shrunk, so the close
        // animates.
        Assert.True(run.Find(Dialog).transform.localScale.x < 1);
        run.Until(() => run.Find(Dialog) == null);
        Assert.True(run.Click(Slot1)); // opens again
        Assert.True(run.Click(Row + "#2/EmployBtn"));
        Assert.Equal(second, run.Text(Dialog + "/CurManager/Name"));
        Close(run);

        // The elevator and car slots open their own pools, so their first hire is free again.
        foreach (var (slot, title) in new[] { ("ElevatorManager", "升降梯主管"), ("CarManager", "仓库主管") })
        {
            Assert.True(run.Click(slot));
            Assert.Equal((title, "0"), (run.Text(Dialog + "/Title"), run.Text(Dialog + "/AssignBtn/AssignCost"))); // a pool of its own
            Assert.True(run.Click(Dialog + "/AssignBtn"));
            Close(run);
        }
        double slowest = Math.Min(Num(run, "GeneralWarehouse/CarSpeed"), Math.Min(Num(run, "GroundWarehourse/ElevatorSpeed"), Num(run, Floor1 + "/CorridorsContent(Clone)/MineSpeed")));
        // Idle income is the slowest of the three speeds over ten, rounded to two places. For
        // example, speeds of 20, 53.99 and 35 give 2.
        Assert.Equal(Math.Round(slowest / 10, 2), Num(run, "TopTile/IdleIncome"));

        // No more clicks: miners dig, the elevator brings it up, the car sells it, again and again.
        for (int i = 0; i < 3; i++)
        {
            double coins = Num(run, "TopTile/Coin");
            // Fifteen seconds is long enough for a full dig, lift and sale cycle to add coins.
            run.Wait(15);
            // On failure the message is the whole scene dump.
            Assert.True(Num(run, "TopTile/Coin") > coins, run.Show());
        }
    }

    /// <summary>
    /// Starts a speed skill on the floor and a cost skill on the elevator. It follows both through
    /// active, cooling and ready, along with the effects they switch on and off.
    /// </summary>
    [Fact]
    public void SkillGoesActiveCoolingReady_CountsDown_AndSpeedAndCostFollow()
    {
        using var run = GameRun.InGame(prefs: GameRun.GuideDone);
        Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
        run.Hire(Slot1);
        run.Hire("ElevatorManager");
        // The kind is drawn at random: the floor's gets ×5 speed, the elevator's −50 % cost, both short.
        var miner = MineManagerPool.getInstance().FindCurManager(1);
        (miner.skillType, miner.multiplySpeed, miner.skillDurtion, miner.coolDurtion) = (ManagerData.SKILL_ACCELERATE, 5, 2, 2);
        // The elevator pool is asked for slot -1. The overrides fix the kind and use 2 s phases,
        // so the test does not depend on the random draw.
        var lift = ElevatorManagerPool.getInstance().FindCurManager(-1);
        (lift.skillType, lift.reduceCostPercent, lift.skillDurtion, lift.coolDurtion) = (ManagerData.SKILL_DISCOUNT, 0.5f, 2, 2);
        // The upgrade price before any discount, kept to see it halve and come back.
        string cost = run.Text("Elevator/Upgrade/NeedCoin");

        Animator pose = run.Find("ElevatorManager").GetComponent<Animator>(), digger = run.Find(Floor1 + "/Miner(Clone)").GetComponent<Animator>();
        // The manager's pose value at rest; an active skill raises it.
        int stand = pose.GetInteger("Manager");
        // What each slot shows: skill button or countdown, its sprite (ManagerView: 0-2 speed, 3-5 cost).
        string Seen(string slot) => Shown(run, slot + "/SkillBtn") ? "ready " + Sprite(run, slot + "/SkillBtn")
            : Shown(run, slot + "/CountDown") ? "countdown " + Sprite(run, slot + "/CountDown/SkillImage") : "none";

        Assert.True(run.Click(Slot1 + "/SkillBtn"));
        Assert.True(run.Click("ElevatorManager/SkillBtn"));
        Assert.Equal(("countdown sprite1", "countdown sprite4", "2秒"), (Seen(Slot1), Seen("ElevatorManager"), run.Text("ElevatorManager/CountDown/CountDownText")));
        // Half the saved price, compared to two decimal places.
        Assert.Equal(double.Parse(cost) * 0.5, Num(run, "Elevator/Upgrade/NeedCoin"), 2);
        // The miner animation runs at 1.5 normally, which is the value seen while cooling, times
        // the ×5 skill.
        Assert.Equal(5 * 1.5f, digger.speed);
        Assert.True(pose.GetInteger("Manager") > stand);
        run.Wait(1.1f);
        // 0.9 s of skill left shows as 1 second because whole seconds are rounded up.
        Assert.Equal("1秒", run.Text("ElevatorManager/CountDown/CountDownText"));

        run.Until(() => run.Text("Elevator/Upgrade/NeedCoin") == cost); // cooling
        // While cooling, the sprites move to 2 and 5, and speed and pose go back to rest.
        Assert.Equal(("countdown sprite2", "countdown sprite5", 1.5f, stand), (Seen(Slot1), Seen("ElevatorManager"), digger.speed, pose.GetInteger("Manager")));
        run.Until(() => Seen("ElevatorManager").StartsWith("ready") && Seen(Slot1).StartsWith("ready"));
        // When both are ready again, the sprites return to 0 and 3.
        Assert.Equal(("ready sprite0", "ready sprite3"), (Seen(Slot1), Seen("ElevatorManager")));
    }

    /// <summary>
    /// Switches click sound and music off, checks both button labels and the privacy link, then
    /// relaunches to see the choices kept and switched back on.
    /// </summary>
    [Fact]
    public void SettingsSwitchMusicAndClickSound_TextsMatch_PrivacyOpens_AndChoicesAreKept()
    {
        const string S = "UICanvas/SettingDialog(Clone)";
        // Joins the BGM object's dump with the two button labels, so one string captures the whole
        // state.
        string Seen(GameRun r) => string.Join("|", r.Show("BGM").Trim(), r.Text(S + "/BgmBtn/Text"), r.Text(S + "/SoundBtn/Text"));
        string dir;
        // This is a plain GameRun, not InGame, so the run goes through loading and must accept the
        // privacy dialog itself.
        using (var run = new GameRun(prefs: GameRun.GuideDone)) // first launch: music and sound on
        {
            run.Until(() => run.Click("LoadingCanvas/PrivacyDialog(Clone)/Agree"));
            // Waits for the dialog factory object before opening any dialog.
            run.Until(() => GameObject.Find("DialogFactory") != null);
            run.Wait(0.5f);
            dir = run.Dir;
            Assert.True(run.Click("TopTile/Setting"));
            // When music and sound are on, both labels show the same word, and the other word
            // replaces it once they are off.
            Assert.Equal("BGM [audio playing] played=bgm|关闭|关闭", Seen(run));
            Assert.True(run.Click(S + "/SoundBtn"));
            Assert.True(run.Click("UICanvas/Promote")); // a UICanvas button: silent now
            // The first line of the UICanvas dump is the canvas itself, where a played sound would
            // appear.
            Assert.DoesNotContain("played=", run.Show("UICanvas").Split('\n')[0]);
            Assert.True(run.Click(S + "/BgmBtn"));
            Assert.Equal("BGM [audio stopped] played=bgm|开启|开启", Seen(run));
            Assert.True(run.Click(S + "/PrivacyBtn"));
            // The privacy button is checked through the native call recorded in the run's log.
            Assert.Contains("NativeAPI.showWebViewByUrl(http://privacy-host.example/app_privacy.htm)", run.Log);
        }
        using (var run = GameRun.InGame(dir))
        {
            Assert.True(run.Click("TopTile/Setting"));
            // The music is stopped from the start and never played this launch, so no played tag
            // appears.
            Assert.Equal("BGM [audio stopped]|开启|开启", Seen(run));
            Assert.True(run.Click("UICanvas/Promote"));
            Assert.DoesNotContain("played=", run.Show("UICanvas").Split('\n')[0]);
            Assert.True(run.Click(S + "/SoundBtn"));
            Assert.True(run.Click(S + "/BgmBtn"));
            Assert.Equal("BGM [audio playing] played=bgm|关闭|关闭", Seen(run));
            Assert.True(run.Click("UICanvas/Promote"));
            // With sound back on, the same button plays its "open" sound.
            Assert.Contains("played=open", run.Show("UICanvas").Split('\n')[0]);
        }
    }

    /// <summary>
    /// Only one toast exists at a time, and a message sent while one shows is dropped. The toast
    /// lasts between 1.6 and 2 seconds.
    /// </summary>
    [Fact]
    public void OneToastAtATime_DestroyedAfterItsTime_ThenTheNextShows()
    {
        const string Toast = "UICanvas/Toast(Clone)";
        using var run = GameRun.InGame(prefs: GameRun.GuideDone);
        Assert.True(run.Click("CorridorBottom/UseCashBtn")); // no cash
        Assert.Equal("现金不足", run.Text(Toast + "/ToastText"));
        Assert.True(run.Click("Elevator/Upgrade")); // no coins either: dropped while one shows
        // The dropped message added no second toast.
        Assert.Single(run.Show("UICanvas").Split('\n'), l => l.Trim() == "Toast(Clone)");
        Assert.Equal("现金不足", run.Text(Toast + "/ToastText"));
        run.Wait(1.6f);
        // After 1.6 s the toast is still there, shrinking.
        Assert.NotNull(run.Find(Toast)); // shrinking
        run.Wait(0.4f);
        // By 2 s the toast has been destroyed.
        Assert.Null(run.Find(Toast));
        Assert.True(run.Click("Elevator/Upgrade"));
        // With the first toast gone, the same refused upgrade now shows its own toast.
        Assert.Equal("金币不足", run.Text(Toast + "/ToastText"));
    }

    /// <summary>
    /// Plays the whole novice guide with real taps on the real objects, then relaunches to see it
    /// gone.
    /// </summary>
    [Fact]
    public void FirstRunGuideWalksEveryStepWithTheRealObjects_Pays1000_AndIsGoneNextLaunch()
    {
        const string G = "UICanvas/NoviceGuidance", Next = G + "/ClickBtn(Clone)", Upgrade = Floor1 + "/CorridorsContent(Clone)/MineUpgradeBtn";
        string dir;
        // No prefs are passed, so the guide runs.
        using (var run = GameRun.InGame())
        {
            dir = run.Dir;
            // The path is the failure message, so a failed tap names its target.
            void Tap(string path) => Assert.True(run.Click(path), path);
            // Waits until the next button is shown and tappable and the dialog box has the given
            // text.
            void Says(string text) => run.Until(() => Shown(run, Next) && run.Find(Next).GetComponent<UnityEngine.UI.Button>().interactable
                && run.Text(G + "/DialogBox(Clone)/Text") == text);
            void Then(string text) { Tap(Next); Says(text); }
            void Shows(string step) => run.Until(() => Shown(run, step));
            Shows(G + "/StepFirst(Clone)");
            // At the start of the guide, the floor button, elevator manager and cart are all
            // hidden.
            Assert.False(Shown(run, "CorridorBottom/UseCoinBtn") || Shown(run, "ElevatorManager") || Shown(run, "Car/Cart"));
            Tap(Next);
            Tap(G + "/StepTwo(Clone)/Button");
            Says("哇哦！恭喜你发现了这座矿山，谁知道地下埋了什么！从现在起。它属于你了哟！");
            Then("点击新矿层，赶紧开启你的挖矿之旅吧！");
            Tap(Next);
            Shows("Canvas/StepFive(Clone)");
            Tap("CorridorBottom/UseCoinBtn"); // buy the first floor
            Says("点击矿工，赶紧挖出第一桶金吧！");
            Tap(Next);
            Shows("Canvas/StepEight(Clone)");
            Tap(Floor1 + "/Miner(Clone)");
            // The step changes only after the miner's dig finishes.
            Shows("Canvas/StepNine(Clone)"); // it dug: tap the elevator
            Tap("Elevator/Cage");
            Shows("Canvas/StepTen(Clone)"); // the car came: tap it
            Tap("Car/Cart");
            Says("挖出金矿然后出售，第一笔收入已经到账了哟");
            Then("聘请一些合格的管理员，让矿山自动运转起来吧");
            Tap(Next);
            foreach (var slot in new[] { Slot1, "ElevatorManager", "CarManager" })
            {
                Assert.True(Shown(run, "Canvas/StepThirteen(Clone)"));
                Tap(slot); // an arrow points at the hire button until the hire
                Assert.True(Shown(run, G + "/GuideTo(Clone)"));
                Tap(Dialog + "/AssignBtn");
                // One frame removes the arrow after the hire.
                run.Step();
                Assert.False(Shown(run, G + "/GuideTo(Clone)"));
                Close(run);
            }
            Says("在你忙碌的时间里，你的矿山也会持续产生收益，记得回来领取哦！");
            // With all three managers hired, the idle income appears.
            Assert.True(Shown(run, "TopTile/IdleIncome"));
            Then("不同的管理员有不同的技能哦，稍后自己探索吧！");
            Then("持续升级矿层，产量会翻倍。下面尝试把矿层升到5级吧！");
            Tap(Next);
            Shows("Canvas/StepNineteen(Clone)");
            while (run.Text(Upgrade + "/Grade") != "LV5")
            {
                // Each pass waits, with a limit of 30 given to Until, until the coins cover the
                // next floor upgrade.
                run.Until(() => Num(run, "TopTile/Coin") >= Num(run, Upgrade + "/NeedCoin"), 30);
                Tap(Upgrade);
            }
            Says("时刻关注你的资产增长，要留意生产和运输的速度匹配哦，这样才会事半功倍哟！");
            Then("1000金币即可挖开第二层金矿，地下的宝藏就等着你去探索啦~");
            Tap(Next);
            Shows("Canvas/StepTwentyTwo(Clone)");
            Says("你的员工发现了了不得的东西呢，快打开来看看吧！");
            Tap(Next);
            Shows(G + "/StepTwentyFour(Clone)");
            // The completion flag is saved before the last tap.
            Assert.Equal("True", PlayerPrefs.GetString("msg.game.novice.complete"));
            double coins = Num(run, "TopTile/Coin");
            Tap(Next);
            // The reward is 1000, and up to 100 more allows for income earned in the meantime.
            Assert.InRange(Num(run, "TopTile/Coin") - coins, 1000, 1100);
            Assert.Null(run.Find(G));
            // When the guide ends, the controls it hid are shown.
            Assert.True(Shown(run, "Elevator/Upgrade") && Shown(run, "Car/Upgrade") && Shown(run, "CorridorBottom/UseCashBtn"));
            Tap("CorridorBottom/UseCoinBtn"); // the second floor, and the step 22 hint goes
            Assert.Equal((true, false), (Shown(run, "SceneView/Mine/Corridor(Clone)#2"), Shown(run, "Canvas/StepTwentyTwo(Clone)")));
            // No exception was logged through the whole guide.
            Assert.DoesNotContain("Exception", run.Log);
        }
        using var again = GameRun.InGame(dir);
        // On the relaunch the guide's view model is not attached, and nothing is spawned under the
        // guide root.
        Assert.Null(again.Find("SceneController").GetComponent<NoviceGuidanceViewModel>());
        Assert.DoesNotContain("(Clone)", again.Show(G));
        Assert.True(Shown(again, "CorridorBottom/UseCoinBtn") && Shown(again, "ElevatorManager") && Shown(again, "SceneView/Mine/Corridor(Clone)#2"));
    }
}

/// <summary>The manager pools' rules and the skill state codes the models post, with no scene.</summary>
[Collection("Game")]
public class ManagerRuleTests
{
    /// <summary>
    /// Each test gets an empty temporary save folder and a reset engine, so the pool singletons
    /// start clean.
    /// </summary>
    public ManagerRuleTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
        Engine.Reset();
    }

    /// <summary>Who works in each slot ("id@floor", "-" for nobody), then the idle list.</summary>
    static string Seen(BaseManagersPool pool, params int[] slots) =>
        string.Join(" ", slots.Select(s => pool.FindCurManager(s) is { } m ? $"{m.managerId}@{m.floor}" : "-")) + " idle " + string.Join(",", pool.NoWorkList.Select(m => m.managerId));

    /// <summary>
    /// Hires fill empty slots or join the idle list, an employ swaps with the worker in place, and
    /// a dismissal frees the slot and appends to the idle list.
    /// </summary>
    [Fact]
    public void Pools_HireFillsAnEmptySlotElseWaits_EmploySwaps_DismissFreesTheSlot()
    {
        var mine = MineManagerPool.getInstance(); // a slot per floor
        mine.InitPool(new List<ManagerData>());
        // The hires get ids 1, 2 and 3 in order. Manager 2 has nowhere to work because floor 1 is
        // taken.
        mine.AddManager(1);
        mine.AddManager(1);
        mine.AddManager(2);
        Assert.Equal("1@1 3@2 idle 2", Seen(mine, 1, 2));
        // Manager 2 takes floor 1, and manager 1 joins the idle list.
        mine.Employ(mine.NoWorkList[0], 1);
        mine.Employ(null, 1); // nothing
        Assert.Equal("2@1 3@2 idle 1", Seen(mine, 1, 2));
        mine.CancelEmploy(1);
        mine.CancelEmploy(1); // nobody left to dismiss
        // Idle order is by dismissal time, so 1 comes before 2.
        Assert.Equal("- 3@2 idle 1,2", Seen(mine, 1, 2));
        mine.Employ(mine.NoWorkList[1], 3); // onto an empty floor: nobody comes back
        Assert.Equal("- 3@2 2@3 idle 1", Seen(mine, 1, 2, 3));

        var car = CarManagerPool.getInstance(); // one slot, whatever number asks; loaded managers keep their places
        car.InitPool(new List<ManagerData> { new ManagerData { managerId = 1 }, new ManagerData { managerId = 2, isUsing = true } });
        // Slots -2 and 7 both find manager 2, placed at floor 0.
        Assert.Equal("2@0 2@0 idle 1", Seen(car, -2, 7));
        car.AddManager(-2); // ids go on after the loaded ones
        // Hiring 3 and then employing it swaps manager 2 out to the idle list.
        car.Employ(car.FindById(3), -2);
        Assert.Equal("3@0 idle 1,2", Seen(car, -2));
    }

    /// <summary>
    /// Three hundred random hires are checked against the six kinds; the distinct count checks that
    /// all six appeared.
    /// </summary>
    [Fact]
    public void EveryHire_IsASpeedSkillOf3_5_7OrACostCutOf30_50_70_WithItsTimes()
    {
        var pool = ElevatorManagerPool.getInstance();
        pool.InitPool(new List<ManagerData>());
        for (int i = 0; i < 300; i++) pool.AddManager(-1);
        foreach (var m in pool.ManagerDatas)
        {
            bool speed = m.skillType == ManagerData.SKILL_ACCELERATE;
            // Rank 0, 1 or 2 is read from the level text.
            int rank = Array.IndexOf(new[] { "初级", "中级", "高级" }, m.level);
            Assert.True(speed || m.skillType == ManagerData.SKILL_DISCOUNT);
            // The skill lasts 180, 300 or 600 s, and cooling is 300 shifted by rank: 300, 600 or
            // 1200.
            Assert.Equal((new[] { 180, 300, 600 }[rank], 300 << rank), (m.skillDurtion, m.coolDurtion));
            // A speed skill gives ×3, ×5 or ×7; a cost skill cuts 30, 50 or 70 %. Each comes with
            // matching description text.
            Assert.Equal(speed ? (3 + 2 * rank, 0f, $"加速{3 + 2 * rank}x") : (0, new[] { 0.3f, 0.5f, 0.7f }[rank], $"-{30 + 20 * rank}% 升级费用"),
                ((int)m.multiplySpeed, m.reduceCostPercent, m.description));
            Assert.InRange(m.imageId, 1, 9);
        }
        Assert.Equal(6, pool.ManagerDatas.Select(m => m.description).Distinct().Count());
    }

    /// <summary>
    /// The elevator model's state codes are 0 with no manager, then ready, active and cooling.
    /// These are 2, 4 and 6 for speed, or 1, 3 and 5 for cost.
    /// </summary>
    [Fact]
    public void ElevatorModel_PostsSkillStates0To6_AndItsSpeedAndCost()
    {
        var messenger = new Messenger();
        var (codes, ticks) = (new List<int>(), new List<int>());
        var (speed, hasManager, cost) = (0f, true, (BigDecimal)0);
        messenger.Subscribe<IntAndInt>("msg.manager.status.change", m => codes.Add(m.Data2));
        messenger.Subscribe<IntAndInt>("msg.manager.skill.count.down", m => ticks.Add(m.Data2));
        messenger.Subscribe<BigDecimal>("msg.elevator.upgradle.need.coins", c => cost = c);
        var pool = ElevatorManagerPool.getInstance();
        pool.InitPool(new List<ManagerData>());
        // The callbacks record the speed and the manager flag the model reports.
        var model = new ElevatorGameModel(messenger, f => speed = f, b => hasManager = b);
        // The full price, before any discount.
        BigDecimal full = model.GetUpGradeNeedCoins();

        model.ChangeManager();
        // With no manager the code is 0 and the speed is 1.
        Assert.Equal((0, false, 1f, full), (codes[^1], hasManager, speed, cost));
        pool.AddManager(-1);
        var m = pool.FindCurManager(-1);
        foreach (var (type, ready) in new[] { (ManagerData.SKILL_ACCELERATE, 2), (ManagerData.SKILL_DISCOUNT, 1) })
        {
            (m.skillType, m.multiplySpeed, m.reduceCostPercent, m.skillDurtion, m.coolDurtion) = (type, 5, 0.5f, 60, 30);
            model.ChangeManager();
            Assert.Equal((ready, true), (codes[^1], hasManager));
            model.StartSkill();
            Assert.Equal((ready + 2, 60), (codes[^1], ticks[^1])); // whole seconds left, rounded up
            Assert.Equal(type == ManagerData.SKILL_ACCELERATE ? (5f, full) : (1f, full * 0.5f), (speed, cost));
            m.accelerateEndTime = DateTime.Now.AddSeconds(-1); // the skill is over: cooling, set to end 30 s after its planned end
            model.ChangeManager();
            // Cooling ends 60 + 30 = 90 s after the start.
            Assert.Equal((ready + 4, 90, 1f, full), (codes[^1], ticks[^1], speed, cost));
            m.coolingEndTime = DateTime.Now.AddSeconds(-1);
            model.ChangeManager();
            Assert.Equal(ready, codes[^1]);
        }
    }
}

