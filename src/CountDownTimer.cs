/*
 * Counts down whole seconds, calling a tick callback once per second and a finish callback when
 * the count runs out. The constructor ticks right away with the start value. An async loop then
 * waits one second per step and schedules the next step until the count reaches zero or Cancel is
 * called.
 */
using System;
using System.Timers;
using UniRx.Async;
using UnityEngine;

public class CountDownTimer
{
    private bool cancel;
    public CountDownTimer(int timerType, int time, OnTick tick, OnFinish finish)
    {
        this.timerType = timerType;
        remainTime = time;
        onTick = tick;
        onFinish = finish;
        onTick(timerType, remainTime);
        // For a start of 3, the ticks are 3 now, then 2 and 1 a second apart, and finish comes a
        // second after that.
        remainTime--;
        
        CountDown();
    }

    private async UniTask CountDown()
    {

        await UniTask.Delay(1000);
        if (cancel)
        {
            return;
        }
        if (remainTime <= 0)
        {
            onFinish();
        }
        else
        {
            onTick(timerType, remainTime);
            // The next step is started without awaiting, so the decrement below runs as soon as
            // that step begins its delay.
            CountDown();
        }

        remainTime--;
    }

    private int remainTime;

    private OnTick onTick;
    private OnFinish onFinish;
    System.Timers.Timer timer;
    private int timerType;

    private void CountDown1(object sender, ElapsedEventArgs e)
    {
        remainTime--;
        if (remainTime <= 0)
        {
            onFinish();
            timer.Close();
        }
        else
        {
            onTick(timerType, remainTime);
        }
        BFF.BFFLog.Debug("curtime:countdown");
    }

    public void Cancel()
    {
        // A step that is already waiting sees the flag after its delay and returns without calling
        // either callback.
        cancel = true;
        onTick = null;
        onFinish = null;
    }

    public delegate void OnTick(int type, int remainTime);

    public delegate void OnFinish();
}
