/*
 * Starts analytics with the inspector-set app key and logs one count event at startup. It then
 * forwards pause, resume and quit to the analytics library.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    public string eventId;
    public string appkey;//在umeng后台生成的唯一识别码，每一款应用都有自己的appkey，需要你自行去生成
    // Start is called before the first frame update
    void Start()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId(appkey, "umeng");
        // SDK logging is on only in debug builds.
        Umeng.Analytics.SetLogEnabled(Debug.isDebugBuild);
        //统计一个计数事件
        Umeng.Analytics.Event(eventId);

    }

    private void OnApplicationPause(bool pause)
    {
        // Pause is true when the app goes to the background and false when it returns.
        if (pause)
        {
            Debug.Log("Umeng:----onPause");
            Umeng.Analytics.onPause();
        }
        else
        {
            Debug.Log("Umeng:----onResume");
            Umeng.Analytics.onResume();
        }
    }

    private void OnApplicationQuit()
    {
        Debug.Log("Umeng:OnApplicationQuit");
        Umeng.Analytics.onKillProcess();
    }
}
