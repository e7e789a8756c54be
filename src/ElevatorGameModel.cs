/*
 * Wraps the elevator's data model for GameModel. It turns trips, loading, unloading, upgrades and
 * new corridors into changes of the elevator data, and posts each change on the shared Messenger
 * under string keys for views to pick up. Manager state comes from a ManagerModel:
 * UpdateManagerData picks the manager status, sets the upgrade-price discount field, and reports
 * speed and manager presence back through the two delegates given to the constructor. Picking up
 * coins on a floor takes two calls: UpdateShowProgressView stores the amount, and CollectCoinEnd
 * later adds that stored amount to the load.
 */
using BFF;
using System;
using Assets.Schemes.Menu.Scripts.Mvc.Model;
using UnityEngine;
using UniRx.Async;

public class ElevatorGameModel
{
    /// <summary>
    /// Callback type through which GameModel learns whether an elevator manager is present.
    /// </summary>
    public delegate void IsHavaManager(bool haveManager);

    /// <summary>
    /// Callback type that carries the manager's speed multiplier to GameModel; a value of 1 means
    /// no boost.
    /// </summary>
    public delegate void UpdateAccelerate(float accelerate);

    ElevatorLocationAndTime elevatorLocationAndTime;
    Messenger messenger;
    ElevatorModel elevatorModel;

    /// <summary>
    /// Coins being picked up on the current floor. UpdateShowProgressView stores them, and
    /// CollectCoinEnd adds them to the load after the progress delay.
    /// </summary>
    BigDecimal collectCoins;
    ManagerModel managerModel;
    UpdateAccelerate updateAccelerate;
    IsHavaManager isHavaManager;

    /// <summary>
    /// Price multiplier for upgrades, equal to 1 minus the active reduction fraction. It stays 1
    /// while no discount skill has been applied.
    /// </summary>
    float discount = 1;

    /// <summary>
    /// Creates its own elevator, manager and location models and posts the elevator model so the
    /// view can draw its starting state. Manager effects are not applied until StartElevatorManager
    /// or ChangeManager runs.
    /// </summary>
    public ElevatorGameModel(Messenger messenger, UpdateAccelerate updateAccelerate, IsHavaManager isHavaManager)
    {
        elevatorModel = new ElevatorModel();
        this.updateAccelerate = updateAccelerate;
        this.isHavaManager = isHavaManager;
        this.messenger = messenger;
        managerModel = new ManagerModel();
        elevatorLocationAndTime = new ElevatorLocationAndTime();
        messenger.Post<ElevatorModel>("msg.elevator.view.update",elevatorModel);
    }

    public void StartElevatorManager()
    {
        ChangeManager();
    }

    /// <summary>
    /// Upgrade price after the current discount. For example, a base price of 1000 with a 0.2
    /// reduction gives 1000 * 0.8 = 800.
    /// </summary>
    public BigDecimal GetUpGradeNeedCoins()
    {
        return elevatorModel.ElevatorData.UpGradeNeedCoins * (BigDecimal)discount;
    }

    /// <summary>
    /// Recomputes yield speed from capacity and the new corridor count, then posts and returns it
    /// so the caller can refresh idle income.
    /// </summary>
    public BigDecimal AddCorridor(int corridorCount)
    {
        elevatorModel.ElevatorData.YieldSpeed = elevatorModel.GetLiftEarningsSpeed(elevatorModel.ElevatorData.ElevatorCapacity, corridorCount);
        messenger.Post("msg.elevator.yieldspeed.update", elevatorModel.ElevatorData.YieldSpeed);
        return elevatorModel.ElevatorData.YieldSpeed;
    }

    /// <summary>
    /// paid is the result of the coin payment; when it is false nothing changes and the current
    /// yield speed is returned.
    /// </summary>
    public BigDecimal UpGrade(bool paid, int corridorCount)
    {
        if (paid)
        {
            // Only a successful payment raises the grade, credits the cash reward, and posts the
            // view and the discounted price of the next level.
            elevatorModel.upGrade(corridorCount);
            TopTitileGameModel.Instance.AddCash(elevatorModel.UpdateSpeedCash(paid,elevatorModel.ElevatorData.Grade));
            messenger.Post<ElevatorModel>("msg.elevator.view.update",elevatorModel);
            messenger.Post("msg.elevator.upgradle.need.coins", elevatorModel.ElevatorData.UpGradeNeedCoins * (BigDecimal)discount);
        }
        return elevatorModel.ElevatorData.YieldSpeed;
    }

    /// <summary>
    /// Reuses one ElevatorLocationAndTime instance for every move, so a receiver that keeps the
    /// object sees only the latest target and duration.
    /// </summary>
    internal void UpdateMoveView(float end, float time)
    {
        elevatorLocationAndTime.ElecatorLocation = end;
        elevatorLocationAndTime.ElecatorMoveTime = time;
        messenger.Post<ElevatorLocationAndTime>("msg.elevator.move.locationAndTime", elevatorLocationAndTime);
    }

    /// <summary>
    /// Free capacity on the elevator. It is passed to the corridor inquiry so that a floor never
    /// hands over more coins than fit.
    /// </summary>
    internal BigDecimal ElevatorRemainingSpace()
    {
        return elevatorModel.ElevatorData.ElevatorCapacity - elevatorModel.ElevatorData.ElevatorLoadCapacity;
    }

    internal BigDecimal GetElevatorYieldSpeed()
    {
        return elevatorModel.ElevatorData.YieldSpeed;
    }

    internal float UpdateShowProgressView(BigDecimal coins, float elevatorAccelerate)
    {
        // Kept for CollectCoinEnd. On the way up this method is called with the load to unload,
        // and the stored value is not read on that path.
        collectCoins = coins;
        // Load time scales with the share of a full load: coins equal to capacity take
        // LOAD_TOTAL_TIME and half capacity takes half of it. The result is then divided by the
        // multiplier, so a multiplier of 2 halves the time.
        float time = (float)((coins / elevatorModel.ElevatorData.ElevatorCapacity) * (BigDecimal)ElevatorModel.LOAD_TOTAL_TIME / (BigDecimal)elevatorAccelerate);
        messenger.Post("msg.elevator.progress.load.time", time);
        return time;
    }

    internal bool HasRoom()
    {
        // True while there is still room; GameModel keeps going down only while
        // this holds.
        return elevatorModel.ElevatorData.ElevatorCapacity > elevatorModel.ElevatorData.ElevatorLoadCapacity;
    }

    /// <summary>
    /// Amount currently on board, used as the quantity when timing the unloading bar at the top.
    /// </summary>
    internal BigDecimal NeedUninstallElevatorCoins()
    {
        return elevatorModel.ElevatorData.ElevatorLoadCapacity;
    }

    internal BigDecimal UninstallCoin()
    {
        // Read before reduceElevatorCoin runs, so the returned value is the amount that was on
        // board before the reduction.
        BigDecimal unloadedCoins = elevatorModel.ElevatorData.ElevatorLoadCapacity;
        elevatorModel.reduceElevatorCoin();
        return unloadedCoins;
    }

    /// <summary>
    /// Adds the amount stored by the last UpdateShowProgressView to the load and returns it so the
    /// corridor can deduct it.
    /// </summary>
    internal BigDecimal CollectCoinEnd()
    {
        elevatorModel.addElevatorCoin(collectCoins);
        return collectCoins;
    }

    internal void SaveModelData()
    {
        elevatorModel.Save(null, null);
    }

    /// <summary>
    /// Posts the current manager to the manager UI, with null when none is hired, then reapplies
    /// the manager's effects.
    /// </summary>
    public void ChangeManager()
    {
        messenger.Post<IntAndManagerData>("msg.manager.change.ui", new IntAndManagerData(GameModel.TYPE_ELEVATOR, managerModel.CurManager(GameModel.TYPE_ELEVATOR)));

        UpdateManagerData();
    }

    /// <summary>
    /// Starts skill timing in ManagerModel, then reevaluates the manager so the new phase and its
    /// timer take effect.
    /// </summary>
    public void StartSkill()
    {
        managerModel.ChangeSkillTime(GameModel.TYPE_ELEVATOR);
        UpdateManagerData();
    }

    /// <summary>
    /// Chooses one of seven statuses from the clock: no manager; accelerate or discount running
    /// until accelerateEndTime; accelerate or discount cooling until coolingEndTime; or accelerate
    /// or discount ready. While a skill runs or cools, it registers a countdown whose end callback
    /// is this method, so the status is recomputed when each phase ends.
    /// </summary>
    void UpdateManagerData()
    {
        IntAndInt status;
        //当前管理员数据
        var mgrData = managerModel.CurManager(GameModel.TYPE_ELEVATOR);
        // With no manager, speed returns to 1 and the reduction to 0, which also reposts the full
        // upgrade price.
        if (mgrData == null)
        {
            //没有电梯管理员
            status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_NO);
            ChangeHaveManager(false);
            Accelerate(1);
            Discount(0);
        }
        else
        {
            ChangeHaveManager(true);
            if (DateTime.Now < mgrData.accelerateEndTime)
            {
                // Any skill type other than SKILL_ACCELERATE is handled as a discount skill.
                if (mgrData.skillType == ManagerData.SKILL_ACCELERATE)
                {
                    //加速持续中
                    status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_ACCELERATE_ACTIVE);
                    Discount(0);
                    Accelerate(mgrData.multiplySpeed);
                }
                else
                {
                    //减价持续中
                    status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_DISCOUNT_ACTIVE);
                    Discount(mgrData.reduceCostPercent);
                    Accelerate(1);
                }

                // Rounded up so a partial second still counts; for example, 4.2 seconds left gives
                // a 5-second countdown.
                var remainSeconds = (int)Math.Ceiling((mgrData.accelerateEndTime - DateTime.Now).TotalSeconds);
                managerModel.AddTimer(GameModel.TYPE_ELEVATOR, new CountDownTimer(GameModel.TYPE_ELEVATOR, remainSeconds, UpdateCountDown, UpdateManagerData));
            }
            else
            {
                // Outside the active window both effects are reset before the cooling or ready
                // status is chosen.
                Discount(0);
                Accelerate(1);
                //冷却时间
                if (DateTime.Now < mgrData.coolingEndTime)
                {
                    //技能冷却中
                    if (mgrData.skillType == ManagerData.SKILL_ACCELERATE)
                        status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_ACCELERATE_COOLING);
                    else
                        status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_DISCOUNT_COOLING);

                    var remainSeconds = (int)Math.Ceiling((mgrData.coolingEndTime - DateTime.Now).TotalSeconds);
                    managerModel.AddTimer(GameModel.TYPE_ELEVATOR, new CountDownTimer(GameModel.TYPE_ELEVATOR, remainSeconds, UpdateCountDown, UpdateManagerData));

                }
                else
                {
                    //雇佣状态
                    if (mgrData.skillType == ManagerData.SKILL_ACCELERATE)
                        status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_ACCELERATE_NORMAL);
                    else
                        status = new IntAndInt(GameModel.TYPE_ELEVATOR, BaseManagerViewModel.MANAGER_DISCOUNT_NORMAL);


                }

            }
        }
        messenger.Post("msg.manager.status.change", status);

    }
    /// <summary>
    /// Timer tick callback that forwards the two values given by the timer to the manager view as
    /// one IntAndInt.
    /// </summary>
    public void UpdateCountDown(int floor, int remainTime)
    {
        messenger.Post("msg.manager.skill.count.down", new IntAndInt(floor, remainTime));
    }
    void Accelerate(float speed)
    {
        updateAccelerate(speed);
    }
    /// <summary>
    /// Turns a reduction fraction into a multiplier, so 0.3 gives 0.7, and reposts the upgrade
    /// price at that rate.
    /// </summary>
    void Discount(float reduceCostPercent)
    {
        this.discount = 1 - reduceCostPercent;
        messenger.Post("msg.elevator.upgradle.need.coins", elevatorModel.ElevatorData.UpGradeNeedCoins * (BigDecimal)discount);
    }
    void ChangeHaveManager(bool haveManager)
    {
        isHavaManager(haveManager);
    }

}
