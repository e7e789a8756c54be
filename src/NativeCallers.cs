/*
 * Wraps calls into a static Java API class. Every method goes through GetNativeAPI, which creates
 * the AndroidJavaClass on first use and caches it. Each call then invokes a static Java method by
 * name, passing arguments in an object array and reading typed results through the generic
 * CallStatic overload. The calls cover the loading screen, safe-area insets, ads, sharing,
 * calendar permissions, music values, legal page addresses and a web view.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class NativeCallers : Singleton<NativeCallers>
{
    // android中对应java类的静态方法
    AndroidJavaClass nativeAPI;

    /// <summary>
    /// Lazy creation defers the Java class lookup until the first call and reuses one handle for
    /// every later call.
    /// </summary>
    AndroidJavaClass GetNativeAPI()
    {
        if (nativeAPI == null)
        {
            nativeAPI = new AndroidJavaClass("com.galvovik.idle.cn.unity.support.NativeAPI");
        }
        return nativeAPI;
    }

    public void NotifyStartLoadProgress(int progress)
    {
        GetNativeAPI().CallStatic("updateLoadProgress", new object[] { progress });
    }

    public bool IsDebug()
    {
        return GetNativeAPI().CallStatic<bool>("isDebug");
    }

    /* 隐藏游戏启动加载时的遮罩界面 */
    public void HideLoading()
    {
        // LoadingSceneView calls this through Singleton<NativeCallers>.GetInstance() when its
        // scene starts.
        GetNativeAPI().CallStatic("hideLoading");
    }

    /* 获取设备刘海区域信息 */
    public JObject GetSafeAreaInfo()
    {
        // The result is parsed as JSON; a null or empty string yields null without a parse
        // attempt.
        string str = GetNativeAPI().CallStatic<string>("getSafeAreaInsets");

        if (!string.IsNullOrEmpty(str))
        {
            return JObject.Parse(str);
        }

        return null;
    }

    /* 获取设备刘海区域信息 */
    public bool HaveExtraTopSafeDistance()
    {
        return GetNativeAPI().CallStatic<bool>("shouldAddExtraTopSafeDistance");
    }

    public void ShowErrorNativeDialog(string condition, string log)
    {
        GetNativeAPI().CallStatic("showErrorLogDialog", new object[] { condition, log });
    }

    public void ProfilePage(string headimg, string username, bool isWx)
    {
        GetNativeAPI().CallStatic("startProfilePage", new object[] { headimg, username, isWx });
    }

    public bool ShowRewardVideo(string source)
    {
        // The source is stored on AdManager before the native call, and true is returned without
        // checking any result.
        AdManager.GetInstance().CurrentRewardVideoSource = source;
        GetNativeAPI().CallStatic("showRewardVideo", new object[] { source });
        return true;
    }

    public void StartRewardPageWithHp(string eventId, double value, int rewardEventType, int rewardEventId,
            int totalCoin, string source)
    {
        // Six arguments cross in this exact order, with value as a double, so the Java method's
        // signature must match.
        GetNativeAPI().CallStatic("startRewardPageWithHp", new object[] { eventId, value, rewardEventType, rewardEventId
            , totalCoin, source });
    }

    ////穿上广告，游戏外
    public void ShowGameAd(string source, float adHeightRate = 0.35f)
    {
        GetNativeAPI().CallStatic("showGameRoundAd", new object[] { source });
    }

    //游戏中带原生广告
    public void ShowGameNativeAd(string source, float adHeightRate = 0.35f)
    {
        // Sends both source and adHeightRate, which defaults to 0.35, and logs them.
        GetNativeAPI().CallStatic("showGameNativeAd", new object[] { source, adHeightRate });
        Debug.LogFormat("ShowGameNativeAd:{0},adHeightRate={1}", source, adHeightRate);
    }

    public void HideGameRoundAd()
    {
        GetNativeAPI().CallStatic("hideGameRoundAdView");
    }

    public void ReportTask(int eventType)
    {
        GetNativeAPI().CallStatic("reportTask", new object[] { eventType });
    }

    public void LogEvent(string eventID, JObject log)
    {
        // The log object is turned into its JSON string with ToString, and only that string
        // crosses to Java.
        GetNativeAPI().CallStatic("logEvent", new object[] { eventID, log.ToString() });
    }

    public bool StartWxShare(string msg, bool hasInviteCode)
    {
        return GetNativeAPI().CallStatic<bool>("startWxShare", new object[] { msg, hasInviteCode });
    }

    public bool WxSharePopupSwitch()
    {
        return GetNativeAPI().CallStatic<bool>("wxSharePopupSwitch");
    }

    public void ShowInterstitialAd(string source)
    {
        GetNativeAPI().CallStatic("showInterstitial", new object[] { source });
        Debug.LogFormat("ShowInterstitialAd:{0}", source);
    }

    public bool WeChatSharePic(string picPath, bool toFriend = true)
    {
        return GetNativeAPI().CallStatic<bool>("wxSharePic", new object[] { picPath, toFriend });
    }

    public bool WeChatInstalled()
    {
        return GetNativeAPI().CallStatic<bool>("weChatInstalled");
    }

    public string GetUUID()
    {
        return "";
    }

    public int GetInterstitialInterval()
    {
        return GetNativeAPI().CallStatic<int>("getInsterstitialInterval");
    }

    public bool CanShowInterstitialForLVU()
    {
        return GetNativeAPI().CallStatic<bool>("canShowAdForLVU");
    }

    public bool HasCalendarPermissions()
    {
        return GetNativeAPI().CallStatic<bool>("hasCalendarPermissions");
    }

    public void ApplyCalendarPermissions()
    {
        GetNativeAPI().CallStatic("applyCalendarPermissions");
    }

    public bool IsCalendarOpen()
    {
        return GetNativeAPI().CallStatic<bool>("isCalendarOpen");
    }

    public int GetMainBgmValue()
    {
        return GetNativeAPI().CallStatic<int>("getMainBgmValue");
    }
    public int GetJudgeBgMValue()
    {
        return GetNativeAPI().CallStatic<int>("getJudgeBgmValue");
    }

    public int GetPoetryBgmValue()
    {
        return GetNativeAPI().CallStatic<int>("getPoetryBgmValue");
    }

    public string GetPrivacyUrl()
    {
        return GetNativeAPI().CallStatic<string>("getPrivacyUrl");
    }

    public string GetUserTermsUrl()
    {
        return GetNativeAPI().CallStatic<string>("getUserTermsUrl");
    }

    public void OpenMarket()
    {
        GetNativeAPI().CallStatic("openMarket");
    }

    public void OpenFeedback()
    {
        GetNativeAPI().CallStatic("openFeedback");
    }

    public bool IsNewUserFirstLogin()
    {
        return GetNativeAPI().CallStatic<bool>("isNewUserFirstLogin");
    }

    public string GetAutopilotStringValue(string topic, string key, string defaultValue)
    {
        // Topic, key and defaultValue are passed in that order, and the returned string comes back
        // unchanged.
        return GetNativeAPI().CallStatic<string>("getAutopilotStringValue", new object[] { topic, key, defaultValue });
    }

    public void ShowWebView(string url)
    {
        GetNativeAPI().CallStatic("showWebViewByUrl", new object[] { url });
    }
}
