// Stand-ins for the analytics and crash services (Umeng, Bugly): they log their calls.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Debug.Log("Umeng start " + appKey + " " + channelId);

        public static void SetLogEnabled(bool value) => Debug.Log("Umeng log " + value);

        public static void Event(string eventId) => Debug.Log("Umeng event " + eventId);

        public static void onPause() => Debug.Log("Umeng onPause");

        public static void onResume() => Debug.Log("Umeng onResume");

        public static void onKillProcess() => Debug.Log("Umeng onKillProcess");
    }
}

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable) => Debug.Log("Bugly debug " + enable);

    public static void InitWithAppId(string appId) => Debug.Log("Bugly init " + appId);

    public static void EnableExceptionHandler() => Debug.Log("Bugly exception handler on");
}

namespace SDKCommon
{
    /// <summary>Placeholder: the game names this namespace only in a using line.</summary>
    public interface ISdk
    {
    }
}
