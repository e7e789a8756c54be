using System;
using System.Timers;
using System.Threading;

public class ThreadSaveData {

    public const int DURATION_FIVE = 1000 * 5;
    public const int DURATION_ONE = 1000;

    private static System.Timers.Timer timer;

    public delegate void OnFinish(System.Object obj, ElapsedEventArgs a);
    public static void loop(OnFinish onFinish, int duration = DURATION_FIVE)
	    {
        if (PlayerPrefsUtil.GetBool(GamePlayerPrefsKey.NOVICE_COMPLETE))
        {
            timer = new System.Timers.Timer(duration);
            timer.AutoReset = true;//设置为循环执行
		    timer.Enabled = true;
			timer.Elapsed += new System.Timers.ElapsedEventHandler(onFinish);
			timer.Start();
		}
	}

}
