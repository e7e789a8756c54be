/*
 * Routes manager queries by type: the two negative constants pick the elevator and car pools, and
 * any other value goes to the mine pool as a floor number. It also sets a manager's skill and
 * cooldown end times and keeps at most one countdown timer per type.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ManagerModel
{
    /// <summary>
    /// One timer per manager type or floor; AddTimer replaces the entry and cancels the old timer.
    /// </summary>
    Dictionary<int, CountDownTimer> timers = new Dictionary<int, CountDownTimer>();

    public const int MANAGER_TYPE_ELEVATOR = -1;
    public const int MANAGER_TYPE_CAR = -2;

    public ManagerData CurManager(int type) {
        switch (type) {
            case MANAGER_TYPE_ELEVATOR:
                return ElevatorManagerPool.getInstance().FindCurManager(type);
            case MANAGER_TYPE_CAR:
                return CarManagerPool.getInstance().FindCurManager(type);
            default:
                return MineManagerPool.getInstance().FindCurManager(type);
        }
    }

    /// <summary>
    /// The active manager for that type must exist. The skill ends skillDurtion seconds from now,
    /// and cooling ends coolDurtion seconds after that: 180 and 300 give 3 and 8 minutes from now.
    /// </summary>
    public void ChangeSkillTime(int type)
    {
        CurManager(type).accelerateEndTime = DateTime.Now.AddSeconds(CurManager(type).skillDurtion);
        CurManager(type).coolingEndTime = CurManager(type).accelerateEndTime.AddSeconds(CurManager(type).coolDurtion);
    }

    public void AddTimer(int type,CountDownTimer timer) {
        CountDownTimer previousTimer;
        // Cancelling first stops the earlier countdown, so two timers never run for the same type.
        if (timers.TryGetValue(type ,out previousTimer))
        {
            previousTimer.Cancel();
            timers[type] = timer;
        }
        else {
            timers.Add(type, timer);
        }
        
    }
}
