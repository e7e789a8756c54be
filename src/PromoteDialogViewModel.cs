/*
 * Controls the promote dialog. Its button requests a reward video tagged Promote, and a matching
 * success posts the countdown start and adds four hours to the stored maximum time. Progress
 * messages update the fill and the remaining-time text. Update re-checks the stored maximum every
 * frame to enable or disable the button, and all three subscriptions are made in Setup and
 * disposed in OnDestroy.
 */
using BFF;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using bytes_value;

/// <summary>
/// 此脚本挂载在“势不可当”弹窗上
/// 
/// 脚本功能： 控制视图显示
/// </summary>
public class PromoteDialogViewModel : AbstractViewModel
{
    private const string PROMOTE = "Promote";

    //4个小时的秒数
    private const int FOUR_TIME = 14400;

    private PromoteDialogView view;

    List<IDisposable> subscribeLists = new List<IDisposable>();

    protected override void OnStart()
    {
    }

    private void ShowVedio()
    {
        Singleton<NativeCallers>.GetInstance().ShowRewardVideo(PROMOTE);
    }

    protected override void Setup()
    {
        IDisposable adSuccessSubscription = messenger.Subscribe<string>("msg.ad.success", ADSuccessCallback);

        IDisposable adFailureSubscription = messenger.Subscribe<string>("msg.ad.failure", ADFailiureCallback);

        IDisposable progressSubscription = messenger.Subscribe<float>("msg.progress.send.speed", ShowProgress);

        subscribeLists.Add(adSuccessSubscription);
        subscribeLists.Add(adFailureSubscription);
        subscribeLists.Add(progressSubscription);

        view = gameObject.GetComponent<PromoteDialogView>();

        view.showVedio.onClick.AddListener(ShowVedio);
    }

    private void ADFailiureCallback(string eventId)
    {
        DialogFactory.Instance.ShowToast("广告展示失败！", 1.5f);
    }

    private void ADSuccessCallback(string eventId)
    {
        // Only the Promote id counts here, whereas the failure callback shows its toast for any
        // id.
        if (eventId.Equals(PROMOTE))
        {
            messenger.Post("msg.start.countdown");
            //增加4个小时
            PlayerPrefsUtil.SetFloat("msg.game.promote.maxtime", FOUR_TIME + PlayerPrefsUtil.GetFloat("msg.game.promote.maxtime"));
        }
    }

    void Update()
    {
        // The limit is strict: at exactly 28800 seconds, which is two rewards from zero, the
        // button stays enabled.
        if (PlayerPrefsUtil.GetFloat("msg.game.promote.maxtime") > FOUR_TIME * 2)
        {
            view.showVedio.interactable = false;
        }
        else
        {
            view.showVedio.interactable = true;
        }
    }
    /// <summary>
    /// remainingSeconds is the remaining time in seconds; zero hides the time text.
    /// </summary>
    private void ShowProgress(float remainingSeconds)
    {
        Debug.Log("max:" + PlayerPrefs.GetFloat("msg.game.promote.maxtime") + "    obj:" + remainingSeconds);
        view.time.gameObject.SetActive(remainingSeconds != 0);
        // The progress and text are updated only while the progress image exists and is active.
        if (view.progress != null && view.progress.IsActive())
        {
            // Fill is the elapsed share of the stored maximum: with 14400 stored and 3600
            // remaining it is (14400−3600)/14400 = 0.75.
            view.progress.fillAmount = (PlayerPrefs.GetFloat("msg.game.promote.maxtime") - remainingSeconds) / PlayerPrefs.GetFloat("msg.game.promote.maxtime");
            view.time.text = TimeUtils.getTime((int)remainingSeconds);
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }
}
