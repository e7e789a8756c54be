/*
 * Receives string callbacks named after native events and forwards them. Rewarded-video results go
 * to the game scene's Messenger, a global EventDispatcher event and AdManager; the other callbacks
 * raise dispatcher events or notify AdManager.
 */
using System.Numerics;
using UnityEngine;
using EventDispatch;
using BFF;
using Newtonsoft.Json;

public class NativeCallback : MonoBehaviour
{
    Messenger messenger;

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Needs GameSceneController.Instance to exist already, so the messenger is available only
        // after that controller's Awake has run.
        Context context = GameSceneController.Instance.gameObject.GetContext();
        messenger = context.Get<Messenger>();
    }


    public void NativeLoadingRealDismiss(string msg)
    {
        EventDispatcher.GlobalDispatcher().DispatchEvent(new EventDispatch.Event(EventKeys.EVENT_KAIPING_OVER_INFO, null));
    }

    //激励视频播放成功
    public void RewardVideoSuccess(string eventId)
    {
        // The result is posted to the scene messenger first, then the global event is raised, then
        // AdManager is notified.
        messenger.Post<string>("msg.ad.success", eventId); //发布全局广告成功事件
        EventDispatcher.GlobalDispatcher().DispatchEvent(new EventDispatch.Event(EventKeys.EVENT_REWARD_VIDEO_SUCCESS, null));
        AdManager.GetInstance().OnRewardShowOk();
    }

    //激励视频失败
    public void RewardVideoFailure(string eventId)
    {
        messenger.Post<string>("msg.ad.failure", eventId); //发布全局广告失败事件
        EventDispatcher.GlobalDispatcher().DispatchEvent(new EventDispatch.Event(EventKeys.EVENT_REWARD_VIDEO_FAILED, null));
    }

    public void CalendarPermissionCB(string data)
    {
        Debug.Log("CalendarPermissionCB:" + data);
    }

    public void InterstitialAdShowSuccess(string data)
    {
        AdManager.GetInstance().OnInterstitialShowOk();
    }

    public void InterstitialAdShowFailed(string data)
    {

    }

    public void OnApplicationToForground(string timeDelta)
    {
        EventDispatch.Event ev = new EventDispatch.Event("EVENT_APP_ENTER_FORGROUND", null);
        // The time delta is passed on as the raw string in the event's Value, without parsing.
        ev.Value = timeDelta;
        EventDispatcher.GlobalDispatcher().DispatchEvent(ev);
    }
    /// <summary>
    /// Settings that ignore null values and members absent from the target type.
    /// </summary>
    JsonSerializerSettings settings = new JsonSerializerSettings()
    {
        NullValueHandling = NullValueHandling.Ignore,
        MissingMemberHandling = MissingMemberHandling.Ignore
    };
}
