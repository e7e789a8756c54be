/*
 * On Awake, sets up crash reporting and enables its exception handler.
 */
using UnityEngine;

public class BuglyManager : MonoBehaviour
{
    void Awake()
    {
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");//正式
        BuglyAgent.EnableExceptionHandler();
    }
}
