/*
 * Connects the scene's Elevator view to the messenger. Incoming messages move the elevator to a
 * given Y over a given time, fill the load bar and then clear it, and refresh the level, upgrade
 * cost, yield speed and cash text. A click on the elevator posts a click message followed by a
 * novice step message. The upgrade button posts an upgrade request tagged with the elevator type.
 */
using System;
using BFF;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电梯视图和逻辑连接
/// </summary>
public class ElevatorViewModels : MonoBehaviour
{
    private ElevatorView elevatorView;
    private Messenger messenger;
    private TextMeshProUGUI progressText;

    private void Awake()
    {
        elevatorView = GameObject.Find("Elevator").GetComponent<ElevatorView>();
        var trans = elevatorView.cashProgressBar.transform.Find("CashText/Cash");
        progressText = trans.GetComponent<TextMeshProUGUI>();
        var context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        messenger.Subscribe<ElevatorLocationAndTime>("msg.elevator.move.locationAndTime", Move);
        //电梯加载时间
        messenger.Subscribe<float>("msg.elevator.progress.load.time", ShowProgress);
        // 电梯数据模块会发送
        messenger.Subscribe<ElevatorModel>("msg.elevator.view.update", UpdateView);
        //顶栏速率替换的时机
        messenger.Subscribe<BigDecimal>("msg.elevator.yieldspeed.update", UpdateYieldSpeed);
        //更新需要所需金币
        messenger.Subscribe<BigDecimal>("msg.elevator.upgradle.need.coins", UpdateUpgradleNeedCoinsView);
    }

    private void Start()
    {
        elevatorView.upgrade.onClick.AddListener(RequestUpgrade);
        elevatorView.ElevatorButton.GetComponent<Button>().onClick.AddListener(InitMoveDown);
    }

    //初始化向下移动
    private void InitMoveDown()
    {
        //触发小车快速下落
        messenger.Post<bool>("msg.elevator.on.click", true);

        //新手触发
        messenger.Post("msg.step.nine");
    }

    private void RequestUpgrade()
    {
        messenger.Post<int>("msg.request.upgrade", GameModel.TYPE_ELEVATOR);
    }

    private void Move(ElevatorLocationAndTime elevatorLocationAndTime)
    {
        // Both the target local Y and the duration come from the sender; this class computes no
        // movement itself.
        elevatorView.Elevator.transform.DOLocalMoveY(elevatorLocationAndTime.ElecatorLocation,
            elevatorLocationAndTime.ElecatorMoveTime);
    }

    //进度条加载
    private void ShowProgress(float loadTime)
    {
        // Unlike the car's bar, this tween keeps its normal time scale, and the bar snaps back to
        // empty as soon as it is full.
        elevatorView.progress.DOFillAmount(1, loadTime)
            .OnComplete(ResetFillAmount);
    }

    //重置进度条
    private void ResetFillAmount()
    {
        elevatorView.progress.fillAmount = 0;
    }

    //更新视图
    private void UpdateView(ElevatorModel elevatorModel)
    {
        elevatorView.grade.text = "LV" + elevatorModel.ElevatorData.Grade;
        //更新所需金币数量
        elevatorView.needCoin.text = elevatorModel.ElevatorData.UpGradeNeedCoins.ToString();
        //补丁 强制更新 为解决此问题：数据初始化，UI未同步
        elevatorView.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        // Reuses the speed formatter, so a full update and a separate speed message render the
        // same way, e.g. 12 becomes "12/秒".
        UpdateYieldSpeed(elevatorModel.ElevatorData.YieldSpeed);
        // The slider fills to the model's cash fraction of its maximum, e.g. maxValue 1 and
        // CashPercent 0.4 give 0.4.
        elevatorView.cashProgressBar.value = elevatorView.cashProgressBar.maxValue *
                                             elevatorModel.ElevatorData.CashPercent;
        progressText.text = "+" + elevatorModel.ElevatorData.AddCashNumber;
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void UpdateYieldSpeed(BigDecimal yieldSpeed)
    {
        elevatorView.elevatorSpeed.text = yieldSpeed + "/秒";
        // Refreshes the fitter's width right after the text change.
        elevatorView.elevatorSpeed.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void UpdateUpgradleNeedCoinsView(BigDecimal needCoins)
    {
        elevatorView.needCoin.text = needCoins.ToString();
    }
}
