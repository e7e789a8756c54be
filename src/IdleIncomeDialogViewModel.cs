/*
 * Shows what was earned while the game was closed and offers a reward video to double it.
 * GetIdleCoins works out the elapsed seconds from the saved exit time and fills the labels. The
 * video button asks NativeCallers to play an ad for this placement. A success for this placement
 * opens the double dialog, hands it the amount and destroys this dialog. OnDestroy posts idleCoins
 * to the coin center and disposes every messenger subscription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class IdleIncomeDialogViewModel : AbstractViewModel
{
    /// <summary>
    /// Placement tag sent with the ad request and compared in the success callback, so ads shown
    /// for other screens are ignored.
    /// </summary>
    const string APP_PLACEMENT = "IdleIncome";
    IdleIncomeDialogView view;
    BigDecimal idleCoins;

    List<IDisposable> subscribeLists = new List<IDisposable>();

    protected override void Setup()
    {
        // Each subscription is kept so OnDestroy can dispose them all.
        var subscribe = messenger.Subscribe<string>("msg.ad.success", ADSuccessCallback);
        subscribeLists.Add(subscribe);
        subscribe = messenger.Subscribe<string>("msg.ad.failure", ADFailiureCallback);
        subscribeLists.Add(subscribe);
        view = gameObject.GetComponent<IdleIncomeDialogView>();
        view.showVedio.onClick.AddListener(ShowVedio);
    }

    protected override void OnStart()
    {
    }

    /// <summary>
    /// The placement is not checked, so this toast appears for any failed ad while the dialog
    /// exists.
    /// </summary>
    private void ADFailiureCallback(string placement)
    {
        DialogFactory.Instance.ShowToast("广告展示失败！", 1.5f);
    }

    /// <summary>
    /// The amount is posted right after the double dialog is shown. Destroy then triggers
    /// OnDestroy, which posts idleCoins to the coin center as well.
    /// </summary>
    private void ADSuccessCallback(string placement)
    {
        if (placement.Equals(APP_PLACEMENT))
        {
            DialogFactory.Instance.ShowDialog("DOUBLE_IDLEINCOME_DIALOG");
            messenger.Post("double.idleincome", idleCoins);
            Destroy(gameObject);
        }
    }

    public void GetIdleCoins(BigDecimal coinsPerSecond)
    {
        int seconds = CalculateIdleTime();
        string left = TimeUtils.getTime(seconds);
        // Readings longer than 7 characters lose their last 3 characters; an 8-character string
        // shows as 5.
        view.time.text = left.Length > 7 ? left.Substring(0, left.Length - 3) : left;
        view.time.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        // For example, 2 coins per second over 3600 idle seconds gives 7200, shown doubled as
        // 14400.
        idleCoins = coinsPerSecond * seconds;
        view.coin.text = idleCoins.ToString();
        view.coin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.doubleCoin.text = (idleCoins * 2).ToString();
        view.doubleCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
    private void ShowVedio()
    {
        Singleton<NativeCallers>.GetInstance().ShowRewardVideo(APP_PLACEMENT);
    }

    private int CalculateIdleTime()
    {
        // The saved exit time is read from PlayerPrefs, passed through
        // TimeUtils.ConvertLongToDateTime, and the result is cast to int to serve as the idle
        // seconds.
        return (int)TimeUtils.ConvertLongToDateTime(PlayerPrefsUtil.GetInt("msg.game.exit.time"));
    }

    private void addCoins()
    {
        messenger.Post<BigDecimal>("msg.coincenter.coin.add", idleCoins);
    }

    /// <summary>
    /// The coin post happens on every destruction, whether or not the video path was taken.
    /// </summary>
    private void OnDestroy()
    {
        addCoins();
        foreach (var item in subscribeLists)
        {
            item.Dispose();
        }
    }
}
