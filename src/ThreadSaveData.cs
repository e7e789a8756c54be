/*
 * Starts a repeating save timer once the novice flag is set: every duration milliseconds, five
 * seconds by default, onFinish runs on the thread that called loop.
 */
using System;
using System.Timers;
using System.Threading;

public class ThreadSaveData {

    public const int DURATION_FIVE = 1000 * 5;
    public const int DURATION_ONE = 1000;

    private static System.Timers.Timer timer;

    public delegate void OnFinish(System.Object sender, ElapsedEventArgs e);
    public static void loop(OnFinish onFinish, int duration = DURATION_FIVE)
	    {
        // Until NOVICE_COMPLETE reads true, calling loop starts nothing; the caller must run on a
        // thread with a SynchronizationContext, because every tick is posted to it.
        if (PlayerPrefsUtil.GetBool(GamePlayerPrefsKey.NOVICE_COMPLETE))
        {
            // The timer only paces the saves: each one is posted to the thread that started the loop
            // (Unity's main thread), so it never runs while the game is changing its data.
            SynchronizationContext mainThread = SynchronizationContext.Current;
            timer = new System.Timers.Timer(duration);
            timer.AutoReset = true;//设置为循环执行
		    timer.Enabled = true;
			timer.Elapsed += (sender, e) => mainThread.Post(state => onFinish(sender, e), null);
			timer.Start();
		}
	}

}
