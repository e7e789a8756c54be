// Idle income and the promote double-income countdown, played through the host's scenes.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time. These tests need that because they share
/// PlayerPrefs, the save folder setting and singletons such as TopTitileGameModel.Instance.
/// </summary>
[Collection("Game")]
public class IncomeTests
{
    /// <summary>
    /// Scene paths of the dialogs these tests look for. Unity appends "(Clone)" to the name of an
    /// instantiated prefab, so each path names the live copy.
    /// </summary>
    const string Idle = "UICanvas/IdleIncomeDialog(Clone)";
    const string Double = "UICanvas/DoubleIdleIncomeDialog(Clone)";
    const string Promote = "UICanvas/PromoteDialog(Clone)";
    const string Manager = "UICanvas/ManagerDialog(Clone)";

    /// <summary>
    /// The current time as the int the game keeps for its exit time, in seconds. The tests subtract
    /// from it to pretend the player left that many seconds ago.
    /// </summary>
    static int Now => (int)TimeUtils.ConvertDataTimeToLong(DateTime.Now);

    /// <summary>A number as shown (rounded to 2 places).</summary>
    static double Num(GameRun run, string path) => double.Parse(run.Text(path).Replace("/秒", ""));


    /// <summary>
    /// Sets the exit time the given seconds back. The runs before it stay under 2 s of frames, so
    /// their once-a-second exit-time saver (it starts 2 s in and outlives the run) never writes.
    /// </summary>
    static void AwayFor(int seconds) => PlayerPrefs.SetInt("msg.game.exit.time", Now - seconds);

    /// <summary>
    /// Three launches on one save folder. The first builds a working mine, the second checks the
    /// away time and the amount that closing credits, and the third checks the ad path.
    /// </summary>
    [Fact]
    public void IdleIncome_ShowsTimeAwayAndCoins_CloseCreditsThem_AdDoublesThem()
    {
        // Kept across the using blocks: the save folder to reopen and the per-second rate the
        // later launches are checked against.
        string dir;
        double rate;
        // GuideDone skips the novice guide; the guide test launches without it and gets the guide.
        using (var run = GameRun.InGame(prefs: GameRun.GuideDone))
        {
            // Later launches pass this folder back, so they load the floor, the hires and the exit
            // time this run leaves behind.
            dir = run.Dir;
            // The very first launch only sets the flag.
            Assert.Null(run.Find(Idle));
            Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
            // The car and floor managers are hired, and the elevator is left empty for now.
            run.Hire("CarManager");
            run.Hire("SceneView/Mine/Corridor(Clone)/Manager(Clone)");
            // With nobody on the elevator, neither the new floor nor its upgrade makes idle income.
            TopTitileGameModel.Instance.AddSumCoins(1000);
            Assert.True(run.Click("Elevator/Upgrade"));
            // The shown rate stays at 0 while one stage of the chain has no manager.
            Assert.Equal("0/秒", run.Text("TopTile/IdleIncome"));
            run.Hire("ElevatorManager");
            // The rate as shown, already rounded to two places; the later bounds allow for that
            // rounding.
            rate = Num(run, "TopTile/IdleIncome");
            Assert.True(rate > 0);
        }
        // Backdates the exit time between launches so the next start finds 100 seconds away.
        AwayFor(100);
        using (var run = GameRun.InGame(dir: dir))
        {
            // 100 s away, or 101 when a second turned over during the start; the rate shown is
            // rounded, hence the half-cent per second.
            string time = run.Text(Idle + "/Time");
            // The away time is shown as minutes and seconds, so 100 s reads as 1 minute 40
            // seconds.
            Assert.Contains(time, new[] { "1分40秒", "1分41秒" });
            int seconds = time == "1分40秒" ? 100 : 101;
            double idle = Num(run, Idle + "/Coin");
            // Worked case: at a rate of 2.35 over 100 s the amount must lie in 235 ± 0.5.
            Assert.InRange(idle, rate * seconds - 0.005 * seconds, rate * seconds + 0.005 * seconds);
            // The double offer is twice the plain amount, within a little over a cent for the
            // two-place rounding of both texts.
            Assert.InRange(Num(run, Idle + "/DoubleCoin"), 2 * idle - 0.011, 2 * idle + 0.011);
            double before = Num(run, "TopTile/Coin");
            Assert.True(run.Click(Idle + "/CloseBtn"));
            // The coins are read only after the dialog is gone, so the credit has landed.
            run.Until(() => run.Find(Idle) == null);
            Assert.InRange(Num(run, "TopTile/Coin"), before + idle - 0.011, before + idle + 0.011);
        }
        AwayFor(100);
        using (var run = GameRun.InGame(dir: dir))
        {
            // Kept as shown strings so the double dialog can be matched exactly.
            string coin = run.Text(Idle + "/Coin"), doubled = run.Text(Idle + "/DoubleCoin");
            // The coin text has no per-second suffix, so plain double.Parse works here.
            double idle = double.Parse(coin), before = Num(run, "TopTile/Coin");
            // The ad button replaces the plain dialog with the double dialog, which opens on its
            // own.
            Assert.True(run.Click(Idle + "/ShowVedio"));
            run.Until(() => run.Find(Double) != null);
            run.Wait(1);
            Assert.Null(run.Find(Idle));
            // The double dialog repeats both amounts unchanged.
            Assert.Equal(coin, run.Text(Double + "/NoDoubleCoins"));
            Assert.Equal(doubled, run.Text(Double + "/ToDoubleCoins"));
            Assert.True(run.Click(Double + "/Receive"));
            // With idle shown as 235 the check expects before + 705 within 0.03, allowing up to a
            // cent for each of three rounded amounts.
            run.Until(() => run.Find(Double) == null);
            // The plain dialog credits its amount as it goes, and receive credits the double.
            Assert.InRange(Num(run, "TopTile/Coin"), before + 3 * idle - 0.03, before + 3 * idle + 0.03);
        }
    }

    /// <summary>
    /// Each watched ad adds four hours, 14400 s, of double income. After the third ad the button
    /// turns off, and the remainder survives a restart.
    /// </summary>
    [Fact]
    public void Promote_AdStartsCountdown_DoublesDeliveries_OffAfterThirdAd_GoesOnAfterRestart()
    {
        string dir;
        float saved;
        using (var run = GameRun.InGame(prefs: GameRun.GuideDone))
        {
            dir = run.Dir;
            Assert.True(run.Click("CorridorBottom/UseCoinBtn"));
            Assert.True(run.Click("UICanvas/Promote"));
            Assert.True(run.Click(Promote + "/ShowVedio"));
            // One frame lets the dialog show the freshly started countdown.
            run.Step();
            Assert.Equal("4小时0分0秒", run.Text(Promote + "/Time"));
            var fill = run.Find(Promote + "/Progress").GetComponent<Image>();
            // The bar fills with elapsed time over 14400 s, so it starts empty.
            Assert.Equal(0, fill.fillAmount);
            // Waits for the first whole-second tick instead of a fixed delay.
            run.Until(() => run.Text(Promote + "/Time") != "4小时0分0秒");
            Assert.Equal("3小时59分59秒", run.Text(Promote + "/Time"));
            // One second gone: 1/14400, compared to 1e-7 because fillAmount is a float.
            Assert.Equal(1f / 14400, fill.fillAmount, 1e-7);
            run.Until(() => run.Text(Promote + "/Time") != "3小时59分59秒");
            Assert.Equal("3小时59分58秒", run.Text(Promote + "/Time"));
            Assert.Equal(2f / 14400, fill.fillAmount, 1e-7);
            Assert.True(run.Click(Promote + "/CloseBtn"));

            // One trip by hand: the miner digs 35.01, the elevator brings it up, the cart delivers.
            Assert.True(run.Click("SceneView/Mine/Corridor(Clone)/Miner(Clone)"));
            // Four seconds gives the tapped miner time to finish digging.
            run.Wait(4);
            Assert.True(run.Click("Elevator/Cage"));
            run.Until(() => run.Text("GroundWarehourse/Text") != "0");
            Assert.Equal("35.01", run.Text("GroundWarehourse/Text"));
            // The balance is 0 before the delivery, so the next figure is the delivery alone.
            Assert.Equal("0", run.Text("TopTile/Coin"));
            Assert.True(run.Click("Car/Cart"));
            run.Until(() => run.Text("TopTile/Coin") != "0");
            // The delivery is doubled from the unrounded load. For example, a load of 35.014 shows
            // as 35.01, while its double of 70.028 shows as 70.03.
            Assert.Equal("70.03", run.Text("TopTile/Coin"));

            Assert.True(run.Click("UICanvas/Promote"));
            Assert.True(run.Click(Promote + "/ShowVedio"));
            run.Wait(0.1f);
            // After the second ad the button still accepts taps.
            Assert.True(run.Find(Promote + "/ShowVedio").GetComponent<Button>().interactable);
            Assert.True(run.Click(Promote + "/ShowVedio"));
            run.Wait(0.1f);
            // After the third ad it no longer does.
            Assert.False(run.Find(Promote + "/ShowVedio").GetComponent<Button>().interactable);
            saved = PlayerPrefs.GetFloat("msg.game.promote.countdown");
            // Three ads make 43200 s. The saved value may be 10 to 60 s short of that for the time
            // already run.
            Assert.InRange(saved, 3 * 14400 - 60, 3 * 14400 - 10);
        }
        using (var run = GameRun.InGame(dir: dir))
        {
            // The stored exit time brings the idle dialog up on this launch, and it is closed
            // first.
            Assert.True(run.Click(Idle + "/CloseBtn"));
            Assert.True(run.Click("UICanvas/Promote"));
            run.Wait(1);
            // Unit marks become colons, so 11 hours 59 minutes 30 seconds becomes "11:59:30" for
            // TimeSpan.Parse.
            var left = TimeSpan.Parse(run.Text(Promote + "/Time").Replace("小时", ":").Replace("分", ":").Replace("秒", "")).TotalSeconds;
            // The restored countdown starts from the saved value and has lost at most a few
            // seconds; the button stays off.
            Assert.InRange(left, saved - 5, saved);
            Assert.False(run.Find(Promote + "/ShowVedio").GetComponent<Button>().interactable);
        }
    }

    /// <summary>
    /// A countdown of 100 s with an exit 200 s ago has run out while away, so neither launch shows
    /// a time.
    /// </summary>
    [Fact]
    public void PromoteCountdown_RunOutWhileAway_IsNotRestored_NorOnAQuickRelaunch()
    {
        string dir;
        // The preset prefs stand in for a previous session that left 100 s of countdown.
        var prefs = new[] { GameRun.GuideDone, ("msg.game.exit.time", (Now - 200).ToString()), ("msg.game.promote.countdown", "100") };
        using (var run = GameRun.InGame(prefs: prefs))
        {
            dir = run.Dir;
            Assert.True(run.Click("UICanvas/Promote"));
            // One and a half seconds covers at least one once-a-second refresh of the time text.
            run.Wait(1.5f);
            Assert.Equal("", run.Text(Promote + "/Time"));
        }
        // The relaunch comes right after a short run and keeps the old exit time, so the spent
        // countdown is not brought back.
        using (var run = GameRun.InGame(dir: dir))
        {
            Assert.True(run.Click(Idle + "/CloseBtn"));
            Assert.True(run.Click("UICanvas/Promote"));
            run.Wait(1.5f);
            Assert.Equal("", run.Text(Promote + "/Time"));
        }
    }

    [Fact]
    public void PromoteCountdown_AtItsEnd_HidesTheTimeAndFreesTheAdButton()
    {
        // The exit time is now, so nothing is lost while away; 3 s remain, and the stored maximum
        // is three ads' worth, 43200 s.
        var prefs = new[] { GameRun.GuideDone, ("msg.game.exit.time", Now.ToString()), ("msg.game.promote.countdown", "3"), ("msg.game.promote.maxtime", "43200") };
        using var run = GameRun.InGame(prefs: prefs);
        Assert.True(run.Click("UICanvas/Promote"));
        run.Wait(0.1f);
        var button = run.Find(Promote + "/ShowVedio").GetComponent<Button>();
        // While the countdown runs at that maximum, the ad button is off.
        Assert.False(button.interactable);
        // The time text hides when the countdown ends, about three seconds in.
        run.Until(() => !run.Find(Promote + "/Time").activeInHierarchy);
        run.Wait(0.1f);
        // Shortly after the end, the button accepts taps again.
        Assert.True(button.interactable);
    }
}
