// Stand-in for Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass): calls to the game's native
// API class go to the NativeAPI stand-in; any other class logs the call and returns the default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == NativeAPI.ClassName)
            {
                return NativeAPI.Call<T>(methodName, args);
            }
            Debug.Log("AndroidJavaClass " + className + "." + methodName);
            return default;
        }
    }

    /// <summary>
    /// Stand-in for the Android host's NativeAPI class (the host is a device): a reward video counts as
    /// watched and is answered on the next frame, as the device would after the ad.
    /// </summary>
    static class NativeAPI
    {
        internal const string ClassName = "com.galvovik.idle.cn.unity.support.NativeAPI";

        internal static T Call<T>(string method, object[] args)
        {
            Debug.Log("NativeAPI." + method + "(" + string.Join(", ", args) + ")");
            if (method == "showRewardVideo")
            {
                Engine.Later(() => GameObject.Find("NativeCallback")?.SendMessage("RewardVideoSuccess", args[0]));
            }
            return default;
        }
    }
}
