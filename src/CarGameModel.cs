/*
 * Runs the car's side of the game: a CarModel for load, capacity, upgrade cost and yield speed, a
 * ManagerModel for the car's manager skill, and a double-income countdown kept in PlayerPrefs. The
 * constructor posts the car data, listens for the countdown-start message and resumes any saved
 * countdown, so doubling can already be active before the first delivery. Manager effects leave
 * through two caller-supplied delegates, one for the speed multiplier and one for whether a
 * manager is present. The skill discount stays here as a factor that is applied to every upgrade
 * cost this class reports. Each countdown tick saves the remaining seconds so that a later launch
 * can resume from them.
 */
using System;
using System.Timers;
using BFF;
using UnityEngine;

public class CarGameModel
{
    /// <summary>
    ///     消息广播
    /// </summary>
    private Messenger messenger;

    private CarModel carModel;

    private ManagerModel managerModel;

    public delegate void UpdateAccelerate(float multiplier);

    /// <summary>
    /// Supplied by the constructor's caller and invoked on every manager refresh; 1 means normal
    /// speed.
    /// </summary>
    private UpdateAccelerate updateAccelerate;

    public delegate void IsHavaManager(bool haveManager);

    /// <summary>
    /// Supplied by the constructor's caller and told on every manager refresh whether the car has a
    /// manager at all.
    /// </summary>
    private IsHavaManager isHavaManager;

    public CarGameModel(Messenger messenger, UpdateAccelerate updateAccelerate, IsHavaManager isHavaManager)
    {
        this.updateAccelerate = updateAccelerate;
        this.isHavaManager = isHavaManager;
        this.messenger = messenger;
        managerModel = new ManagerModel();
        carModel = new CarModel();
        messenger.Post("msg.car.view.update", carModel);
        // The parameterless overload is the one subscribed, so each such message stacks four more
        // hours onto whatever is left.
        messenger.Subscribe("msg.start.countdown", StartCountdown);
        InitPromoteTime();
    }

    //4个小时的秒数
    private const int FOUR_TIME = 14400;

    /// <summary>
    /// Seconds left on the double-income countdown, refreshed on each tick and zeroed on finish. An
    /// ad uses it as the base, so with 1000 s left the new timer runs 1000 + 14400 = 15400 s.
    /// </summary>
    private float remainingTime;

    /// <summary>
    /// The latest double-income timer. The parameterless StartCountdown cancels it before making a
    /// new one.
    /// </summary>
    private CountDownTimer countDownTimer;

    /// <summary>
    /// Resumes the double-income countdown saved at exit, less the time away.
    /// </summary>
    private void InitPromoteTime()
    {
        // Starts from zero and marks doubling off, so nothing doubles unless a saved countdown is
        // actually resumed below.
        remainingTime = 0;
        PlayerPrefs.SetInt("msg.game.promote.doubleincome.state", (int)promoteState.NoLooking);
        int exitTime = PlayerPrefs.GetInt("msg.game.exit.time");
        // A missing exit time (0) gives 0 and nothing resumes. Otherwise the value is the saved
        // countdown minus what TimeUtils.ConvertLongToDateTime returns for the saved exit time.
        double left = exitTime == 0 ? 0 : PlayerPrefs.GetFloat("msg.game.promote.countdown") - TimeUtils.ConvertLongToDateTime(exitTime);
        if (left > 0)
        {
            // The fraction is dropped, so 12.7 s left resumes as a 12 s timer.
            StartCountdown((int)left);
        }
        else
        {
            // A countdown that ran out while away is cleared (CarViewModel saved 0 in OnDestroy), or
            // the next launch soon after would restore it.
            PlayerPrefs.SetFloat("msg.game.promote.countdown", 0);
        }
    }

    /// <summary>
    /// A watched ad adds 4 hours; only one timer ticks.
    /// </summary>
    private void StartCountdown()
    {
        // Cancels before reading remainingTime, so the stacked total is based on the last tick the
        // old timer delivered.
        countDownTimer?.Cancel();
        StartCountdown((int)remainingTime + FOUR_TIME);
    }

    private void StartCountdown(int time)
    {
        // The state is set before the timer exists, so UninstallCoins doubles from this call on,
        // not only from the first tick.
        PlayerPrefs.SetInt("msg.game.promote.doubleincome.state", (int)promoteState.IsLooking);
        // OnTick and OnFinish are the only callbacks; the leading 1 is passed through as the
        // tick's type argument, which OnTick ignores.
        countDownTimer = new CountDownTimer(1, time, OnTick, OnFinish);
    }

    private void OnTick(int type, int remainTime)
    {
        remainingTime = remainTime;
        // The UI gets the remaining seconds as a float on the same message key that OnFinish uses
        // to post 0.
        messenger.Post("msg.progress.send.speed", (float)remainTime);
        // Saved on every tick so that InitPromoteTime can resume from the last second reached
        // before exit.
        PlayerPrefs.SetFloat("msg.game.promote.countdown", remainingTime);
    }

    private void OnFinish()
    {
        remainingTime = 0;
        messenger.Post("msg.progress.send.speed", remainingTime);
        // Both the countdown and the max time are cleared, and the state returns to NoLooking, so
        // deliveries after this count once.
        PlayerPrefs.SetFloat("msg.game.promote.countdown", 0);
        PlayerPrefs.SetFloat("msg.game.promote.maxtime", 0);
        PlayerPrefs.SetInt("msg.game.promote.doubleincome.state", (int)promoteState.NoLooking);
    }

    public void StartCarMannager()
    {
        ChangeManager();
    }

    internal BigDecimal UninstallCoins()
    {
        // The capacity is read before carModel.UninstallCoins runs, so the returned amount is the
        // value at the moment of the call.
        BigDecimal data = carModel.CarData.CarLoadCapacity;
        carModel.UninstallCoins();
        // While the double-income countdown runs, a delivery counts twice.
        return PlayerPrefs.GetInt("msg.game.promote.doubleincome.state") == (int)promoteState.IsLooking ? data * 2 : data;
    }

    internal BigDecimal GetUpGradeNeedCoins()
    {
        // Scaled by the current skill factor; a base cost of 1000 under a 0.8 factor reports 800.
        return carModel.CarData.UpGradeNeedCoins*discount;
    }

    public BigDecimal UpGrade(bool paid)
    {
        // With paid false nothing changes and the call only reads the yield speed.
        if (paid)
        {
            // The grade goes up first, so the cash reward below is computed for the new grade.
            carModel.Upgrade();
            /*增加下个阶段需要多时间加钻石*/
            TopTitileGameModel.Instance.AddCash(carModel.UpdateSpeedCash(paid, carModel.CarData.Grade));
            messenger.Post("msg.car.view.update", carModel);
            /*小车的升级大厅金币显示*/
            messenger.Post("msg.car.upgradle.need.coins", carModel.CarData.UpGradeNeedCoins * discount);
        }

        return carModel.CarData.YieldSpeed;
    }

    /// <summary>
    /// Scaled by 2 against capacity: a load of 25 with a capacity of 100 gives 0.5, and a load of
    /// 50 gives 1.0. The same value is posted to the view and returned.
    /// </summary>
    internal float UpdateShowProgressView(BigDecimal load)
    {
        float progress = (float) (load/carModel.CarData.CarCapacity*2);
        messenger.Post("msg.car.progress.load.time", progress);
        return progress;
    }

    internal void CarLoadCoins(BigDecimal coins)
    {
        carModel.LoadCoins(coins);
    }

    internal BigDecimal GetCarYieldSpeed()
    {
        return carModel.CarData.YieldSpeed;
    }

    internal BigDecimal GetCarCapacity()
    {
        return carModel.CarData.CarCapacity;
    }

    /// <summary>
    /// 保持游戏后数据
    /// </summary>
    internal void SaveModelData()
    {
        // Save has a timer-handler signature, so a direct call passes null for both sender and
        // arguments.
        carModel.Save(null,null);
    }

    /// <summary>
    /// 换人
    /// </summary>
    public void ChangeManager()
    {
        // The UI is told which manager is now current, then UpdateManagerData applies that
        // manager's effects and starts any timer.
        messenger.Post("msg.manager.change.ui", new IntAndManagerData(GameModel.TYPE_CAR, managerModel.CurManager(GameModel.TYPE_CAR)));
        UpdateManagerData();
    }

    /// <summary>
    /// 开始技能倒计时.
    /// </summary>
    public void StartSkill()
    {
        // ManagerModel sets the new skill times first; the refresh then sees the active window and
        // starts its countdown.
        managerModel.ChangeSkillTime(GameModel.TYPE_CAR);
        UpdateManagerData();
    }

    /// <summary>
    /// 更新管理者数据.
    /// </summary>
    private void UpdateManagerData()
    {
        // Picks one of four states: no manager, skill active, cooling or ready. Each path sets
        // speed and discount and then posts exactly one status. The timers it creates call back
        // into this method on finish, so the car moves on from active to cooling to ready without
        // outside calls.
        ManagerData data = managerModel.CurManager(GameModel.TYPE_CAR);
        IntAndInt msg;
        if (data == null)
        {
            msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_NO);
            ChangeHaveManager(false);
            Accelerate(1f);
            Discount(0f);
        }
        else
        {
            ChangeHaveManager(true);
            // While the skill is active, only one effect applies: acceleration sets the discount
            // to 0, and discount sets the speed to 1.
            if (DateTime.Now < data.accelerateEndTime)
            {
                if (data.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_ACCELERATE_ACTIVE);
                    Discount(0f);
                    Accelerate(data.multiplySpeed);
                }
                else
                {
                    msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_DISCOUNT_ACTIVE);
                    Discount(data.reduceCostPercent);
                    Accelerate(1);
                }
                // Rounded up, so 2.3 s left gives a 3 s timer; the re-check at its end then lands
                // past the end time and moves to the next state.
                int remain = (int) Math.Ceiling((data.accelerateEndTime - DateTime.Now).TotalSeconds);
                managerModel.AddTimer(GameModel.TYPE_CAR, new CountDownTimer(GameModel.TYPE_CAR, remain, UpdateCountDown, UpdateManagerData));
            }
            else
            {
                // Effects are reset before the cooling check, so both cooling and ready run at
                // normal speed and full price.
                Discount(0f);
                Accelerate(1f);
                if (DateTime.Now < data.coolingEndTime)
                {
                    if (data.skillType == ManagerData.SKILL_ACCELERATE)
                    {
                        msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_ACCELERATE_COOLING);
                    }
                    else
                    {
                        msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_DISCOUNT_COOLING);
                    }
                    // Ceiling again, so the cooling timer's finish re-evaluates to the ready
                    // state.
                    int remain = (int) Math.Ceiling((data.coolingEndTime - DateTime.Now).TotalSeconds);
                    managerModel.AddTimer(GameModel.TYPE_CAR, new CountDownTimer(GameModel.TYPE_CAR, remain, UpdateCountDown, UpdateManagerData));
                }
                else
                {
                    // Past cooling no timer is made, so refreshes stop until StartSkill or
                    // ChangeManager is called.
                    if (data.skillType == ManagerData.SKILL_ACCELERATE)
                    {
                        msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_ACCELERATE_NORMAL);
                    }
                    else
                    {
                        msg = new IntAndInt(GameModel.TYPE_CAR, BaseManagerViewModel.MANAGER_DISCOUNT_NORMAL);
                    }
                }
            }
        }
        messenger.Post("msg.manager.status.change", msg);
    }

    public void UpdateCountDown(int floor, int remainTime)
    {
        // The floor argument is the type the timer was built with, GameModel.TYPE_CAR for the
        // car's timers.
        messenger.Post("msg.manager.skill.count.down", new IntAndInt(floor, remainTime));
    }

    private void Accelerate(float speed)
    {
        updateAccelerate.Invoke(speed);
    }

    /// <summary>
    /// Multiplies every upgrade cost reported to the UI; 1.0 means full price.
    /// </summary>
    private float discount = 1.0f;

    private void Discount(float reduceCostPercent)
    {
        // reduceCostPercent is the fraction taken off; for example 0.2 gives 0.8 times the cost. The new cost is
        // posted at once so the upgrade button matches.
        discount = 1.0f - reduceCostPercent;
        // The new cost is posted even when the factor did not change, because every manager
        // refresh passes through here.
        messenger.Post("msg.car.upgradle.need.coins", carModel.CarData.UpGradeNeedCoins * discount);
    }

    private void ChangeHaveManager(bool haveManager)
    {
        isHavaManager.Invoke(haveManager);
    }

   
}
