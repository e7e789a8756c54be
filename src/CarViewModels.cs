/*
 * Drives the car's on-screen loop and panel from messenger traffic. The car tweens from its start
 * to a first stop and waits there. When a load time arrives, a progress bar fills while a coin
 * repeatedly drops; then the car tweens on to a second stop, snaps back to the start and begins
 * the first leg again. Clicks on the car and its upgrade button become messages, and model updates
 * refresh the level, cost, speed and cash text.
 */
using System;
using BFF;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小车视图和逻辑连接
/// </summary>
public class CarViewModels : MonoBehaviour
{
    /// <summary>
    /// Local X positions for the loop: the car moves from the start (-4.72) to the first stop
    /// (-1.1), then on to the second stop (5).
    /// </summary>
    private const float firstEndPositionX = -1.1f;
    private const float secondEndPositionX = 5f;
    private const float startPositionX = -4.72f;

    private bool isNovice; //新手状态
    private CarView carView; //小车视图脚本
    private Tweener moveSecond; //第二段移动
    private Tweener moveFirst; //第一段移动

    private Messenger messenger;
    private TextMeshProUGUI progressText;
    private Tweener tweener; //金币掉落
    /// <summary>
    /// Stays 1 until a multiplier message arrives; it is copied into each tween's timeScale only
    /// when that tween is created, so a new value does not change tweens already running.
    /// </summary>
    private float accelerate = 1; //加速倍率

    private void Awake()
    {
        carView = GameObject.Find("Car").GetComponent<CarView>();
        var trans = carView.cashProgressBar.transform.Find("CashText/Cash");
        progressText = trans.GetComponent<TextMeshProUGUI>();
        var context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        messenger.Subscribe<float>("msg.car.progress.load.time", ShowProgress);

        //小车数据模块会发送
        messenger.Subscribe<CarModel>("msg.car.view.update", UpdateView);
        //加速倍率
        messenger.Subscribe<float>("msg.car.move.accelerate", UpdateAccelerate);
        messenger.Subscribe<BigDecimal>("msg.car.upgradle.need.coins", UpdateUpgradleNeedCoinsView);
        messenger.Subscribe("msg.start.car.move", NovicceStartCar);
    }

    private void NovicceStartCar()
    {
        MoveFirst();
    }

    private void UpdateUpgradleNeedCoinsView(BigDecimal needCoins)
    {
        carView.needCoin.text = needCoins.ToString();
    }

    /// <summary>
    /// 修改加速倍率
    /// </summary>
    /// <param name="multiplier"></param>
    private void UpdateAccelerate(float multiplier)
    {
        accelerate = multiplier;
    }

    private void Start()
    {
        carView.upgrade.onClick.AddListener(RequestUpgrade);
        carView.Car.GetComponent<Button>().onClick.AddListener(RequestObtainCoins);
        carView.coin.SetActive(false);
        if (isNovice)
        {
            MoveFirst();
        }
    }

    //初始化鼠标点击获取收益的点击事件
    private void RequestObtainCoins()
    {
        messenger.Post<bool>("msg.car.on.click", true);
    }

    private void RequestUpgrade()
    {
        messenger.Post<int>("msg.request.upgrade", GameModel.TYPE_CAR);
    }

    private void MoveFirst()
    {
        // On completion this leg only posts a message; the second leg waits until a load time
        // arrives in ShowProgress.
        moveFirst = carView.Car.transform.DOLocalMoveX(firstEndPositionX, GameModel.CAR_MOVE_FIRST_TIME);
        moveFirst.timeScale = accelerate;
        moveFirst.OnComplete(NoviceMoveFirst);
    }

    private void NoviceMoveFirst()
    {
        messenger.Post("msg.start.ten.show.view");
    }

    private void MoveSecond()
    {
        moveSecond = carView.Car.transform.DOLocalMoveX(secondEndPositionX, GameModel.CAR_MOVE_SECOND_TIME);
        moveSecond.timeScale = accelerate;
        moveSecond.OnComplete(ResetCar);
    }

    private void ResetCar()
    {
        carView.Car.transform.localPosition = new Vector3(startPositionX, 0.7f, 0);
        MoveFirst();
    }

    private void ShowProgress(float loadTime)
    {
        // Snaps the first leg to its end so the car sits at the first stop while loading;
        // moveFirst must already exist.
        ResetCarCoinsDown();
        messenger.Post("msg.car.request.msg.collect");

        carView.coin.SetActive(true);
        DropCoin();
        // loadTime is the load time in seconds. With accelerate at 2, a 3 s load fills in 1.5 s.
        var progress = carView.progress.DOFillAmount(1, loadTime);
        progress.OnComplete(ResetFillAmount);
        progress.timeScale = accelerate;
    }


    /// <summary>
    /// 快速完成小车下落
    /// </summary>
    private void ResetCarCoinsDown()
    {
        moveFirst.Complete();
    }

    /// <summary>
    /// 重置进度条
    /// </summary>
    private void ResetFillAmount()
    {
        // Hiding the coin here also ends the DropCoin loop, because its next completion finds the
        // coin inactive.
        carView.coin.SetActive(false);
        carView.progress.fillAmount = 0;
        MoveSecond();
    }

    /// <summary>
    /// 金币掉落动画
    /// </summary>
    private void DropCoin()
    {
        // Each drop resets the coin to y 2.159 and tweens it to 1 in 0.5 s; completion calls this
        // method again, so drops repeat while the coin stays active.
        if (carView.coin.activeSelf)
        {
            Vector2 localPosition = carView.coin.transform.localPosition;
            localPosition.y = 2.159f;
            carView.coin.transform.localPosition = localPosition;
            var endValue = 1f;

            if (tweener == null)
            {
                tweener = carView.coin.transform.DOLocalMoveY(endValue, 0.5f);
                // Kept alive after completing, so later drops restart this same tween instead of
                // creating new ones.
                tweener.SetAutoKill(false);
                tweener.OnComplete(DropCoin);
            }
            else
            {
                tweener.Restart();
            }
        }
    }

    /// <summary>
    /// 更新视图
    /// </summary>
    /// <param name="carModel"></param>
    private void UpdateView(CarModel carModel)
    {
        //更新视图层级
        carView.grade.text = "LV" + carModel.CarData.Grade;
        //更新所需金币数量
        carView.needCoin.text = carModel.CarData.UpGradeNeedCoins.ToString();
        //update:更新在不满足条件的时候会失效
        carView.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        carView.carSpeed.text = carModel.CarData.YieldSpeed + "/秒";
        carView.carSpeed.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        // Scales the slider by the cash fraction: with maxValue 100 and CashPercent 0.25 the bar
        // shows 25.
        carView.cashProgressBar.value = carView.cashProgressBar.maxValue * carModel.CarData.CashPercent;
        progressText.text = "+" + carModel.CarData.AddCashNumber;
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
