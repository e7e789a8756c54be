/*
 * Manages the ground warehouse between the elevator, which adds coins, and the car, which asks to
 * collect them. A car request stores the amount wanted and answers with what can be handed over.
 * The car's collect message then removes the offered amount, which moveCoins carries from reply to
 * removal. needCoin keeps the last request, so coins reaching an empty store while carState is set
 * can answer it at once. The text and the red or green light follow every change.
 */
using BFF;
using System;
using System.Numerics;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class GroundViewModel : MonoBehaviour {
    private Messenger messenger;
    private GroundModel groundModel;
    private BigDecimal moveCoins;
    private GroundView groundView;
    private BigDecimal needCoin;
    private bool carState = false;

    private void Awake() {
        Context context = gameObject.GetContext();
        groundModel = context.Get<GroundModel>();
        messenger = context.Get<Messenger>();
        messenger.Subscribe<BigDecimal>("msg.car.request.msg.collect", RequestMSGCollect);
        messenger.Subscribe<BigDecimal>("msg.ground.addcoin", AddCoins);
        messenger.Subscribe<bool>("msg.car.state", CarState);
        messenger.Subscribe("msg.car.request.collect", ReduceCoins);
        groundView = GameObject.Find("GroundWarehourse").GetComponent<GroundView>();
    }
    void CarState(bool state) {
        carState = state;
    }

    /// <summary>
    /// ,小车拉走梯仓金币
    /// </summary>
    void ReduceCoins() {
        Debug.Log("小车拉走:" + moveCoins + "金币");
        // Removes the amount offered in the last reply, not a new request, so it relies on
        // RepoenseMSG having run first.
        groundModel.reduceGroundWarehourseCoin(moveCoins);
        groundView.text.SetText(groundModel.GroundData.GroundWarehourse.ToString());
        groundView.text.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        ControllerLight();
    }

    /// <summary>
    /// 梯仓增加金币
    /// </summary>
    /// <param name="coins">金币</param>
    private void AddCoins(BigDecimal coins) {
        Debug.Log("梯仓增加:" + coins + "金币");
        // When _bigIntValue is 0 and carState is set, the stored request is answered right after
        // adding. For example, if 50 coins arrive for a request of 80, the store now holds 50 and
        // offers all 50.
        if (groundModel.GroundData.GroundWarehourse._bigIntValue == 0 && carState) {
            groundModel.addCoin(coins);
            //直接请求响应
            RepoenseMSG();
        } else {
            groundModel.addCoin(coins);
        }
        groundView.text.SetText(groundModel.GroundData.GroundWarehourse.ToString());
        groundView.text.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        ControllerLight();
    }

    /// <summary>
    /// 小车请求收集金币
    /// </summary>
    /// <param name="requestedCoins"></param>
    private void RequestMSGCollect(BigDecimal requestedCoins) {
        Debug.Log("小车请求收集:" + requestedCoins + "金币");
        needCoin = requestedCoins;
        RepoenseMSG();
    }

    /// <summary>
    /// 发送响应收集金币消息
    /// </summary>
    private void RepoenseMSG() {
        // The full request is offered only when the store holds strictly more. Otherwise all the
        // coins held are offered, or nothing when _bigIntValue is 0. With 100 stored, a request of
        // 100 takes the second branch and offers the 100.
        if (groundModel.GroundData.GroundWarehourse > needCoin) {
            moveCoins = needCoin;
            messenger.Post<BigDecimal>("msg.car.repoense.collect", needCoin);
        } else {
            if (groundModel.GroundData.GroundWarehourse._bigIntValue != 0)
            {
                moveCoins = groundModel.GroundData.GroundWarehourse;
                messenger.Post<BigDecimal>("msg.car.repoense.collect", groundModel.GroundData.GroundWarehourse);
            }

        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
        groundView.text.SetText(groundModel.GroundData.GroundWarehourse.ToString());
        groundView.red.SetActive(false);
        groundView.green.SetActive(false);
        ControllerLight();
    }

     private void Update()
    {
    }

    /// <summary>
    /// 控制球的颜色
    /// </summary>
    private void ControllerLight() {

        if (groundModel.GroundData.GroundWarehourse == 0) {
            groundView.red.SetActive(true);
            groundView.green.SetActive(false);
        } else {
            groundView.red.SetActive(false);
            groundView.green.SetActive(true);
        }
    }
}
