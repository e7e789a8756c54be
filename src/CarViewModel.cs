/*
 * Runs the car's delivery loop and its upgrade and double-income UI, reaching other systems only
 * through Messenger. Each lap the car tweens to the loading stop and requests coins, automatically
 * with a manager or else after a click. It fills a progress bar while coins load, tweens to the
 * end, posts its load as added coins and restarts from the left. Upgrade costs are sent for
 * approval and applied on success. A countdown kept in PlayerPrefs decides whether deliveries
 * count double.
 */
using BFF;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 矿车拉着金币数量/矿车一次性容量
/// </summary>
public class CarViewModel : MonoBehaviour
{
    //2秒完成
    private const int duration = 2;

    /// <summary>
    /// 计算升级需要加的金币
    /// </summary>
    private const int FOUR_TIME = 14400;

    private CarView carView;

    private GameObject car;

    private CarModel carModel;

    private Messenger messenger;

    private CountDownTimer countDownTimer;

    /// <summary>
    /// Whether a car-type manager is assigned. With one, coins are requested without a click and
    /// the idle income posted is YieldSpeed instead of 0.
    /// </summary>
    private bool isHaveManager;

    /// <summary>
    /// 矿车是否能点击
    /// </summary>
    private Button carButton;

    /// <summary>
    /// 是否在等待结果
    /// </summary>
    private bool isWaitAccept;

    /// <summary>
    /// 剩余时间
    /// </summary>
    public static float remainingTime;

    /// <summary>
    /// 折扣
    /// </summary>
    private float discount;

    /// <summary>
    /// Local x positions: a lap starts at startPositionX, pauses to load at firstEndPositionX and
    /// delivers at endPositionX.
    /// </summary>
    private const float endPositionX = 5;

    private const float firstEndPositionX = -1.1f;

    private const float startPositionX = -4.72f;

    private const float startPositionY = 0.7f;

    /// <summary>
    /// 加速矿车
    /// </summary>
    private float accelerate = 1;

    /// <summary>
    /// 整个矿车运行的时间
    /// </summary>
    private Tweener moveSecond;

    /// <summary>
    /// 第一阶段矿车运行的时间
    /// </summary>
    private Tweener moveFirst;

    private TextMeshProUGUI progressText;

    private void Awake()
    {
        var context = gameObject.GetContext();
        carModel = context.Get<CarModel>();
        messenger = context.Get<Messenger>();

        //消息监听
        messenger.Subscribe<BigDecimal>("msg.car.repoense.collect", CollectCoin);
        messenger.Subscribe<bool>("msg.coincenter.respone.car.result", Result);
        messenger.Subscribe("msg.start.countdown", StartCountdown);
        // These message names end in the car's ManagerType number, so only car-manager events
        // arrive here.
        messenger.Subscribe<bool>("msg.corridors.miner.haveManager" + (int)ManagerType.CAR_TYPE, IsHaveManager);
        //矿车加速
        messenger.Subscribe<float>("msg.manager.accelerate" + (int)ManagerType.CAR_TYPE, SkillAccelerate);
        messenger.Subscribe<float>("msg.manager.discount" + (int)ManagerType.CAR_TYPE, SkillDiscount);
        // Init must run before MoveFirst, which uses the car and button that Init finds.
        Init();
        MoveFirst();
        //初始化双倍收益
        InitPromoteTime();

    }

    private void Init()
    {
        carView = GameObject.Find("Car").GetComponent<CarView>();
        car = carView.Car;
        carButton = car.GetComponent<Button>();
        carButton.onClick.AddListener(RequestObtainCoins);
        carView.upgrade.onClick.AddListener(RequestUpgrade);
    }

    /// <summary>
    /// 技能加速
    /// </summary>
    /// <param name="multiplier"></param>
    private void SkillAccelerate(float multiplier)
    {
        // The multiplier is only stored here. It becomes a tween's timeScale when the next leg or
        // progress fill starts, so a running tween keeps its speed.
        accelerate = multiplier;
    }

    /// <summary>
    /// 技能折扣
    /// </summary>
    /// <param name="reduceCostPercent"></param>
    private void SkillDiscount(float reduceCostPercent)
    {
        discount = reduceCostPercent;
        // discount is multiplied into the cost, so 0.75 shows 750 for a cost of 1000. A value of 0
        // means no discount and shows the full cost.
        if (discount != 0)
        {
            carView.needCoin.text = (carModel.CarData.UpGradeNeedCoins * discount).ToString();
        }
        else
        {
            carView.needCoin.text = carModel.CarData.UpGradeNeedCoins.ToString();
        }
    }

    /// <summary>
    /// 是否安排矿工
    /// </summary>
    /// <param name="haveManager"></param>
    private void IsHaveManager(bool haveManager)
    {
        isHaveManager = haveManager;
        // If the car is already parked waiting for a click, a newly assigned manager sends the
        // request at once.
        if (isWaitAccept && isHaveManager)
        {
            RequestObtainCoins();
        }
        if (!isHaveManager)
        {
            messenger.Post("msg.coincenter.accept.car.idleincome", (BigDecimal)0);
        }
        else
        {
            messenger.Post("msg.coincenter.accept.car.idleincome", carModel.CarData.YieldSpeed);
        }
    }

    private void Start()
    {
        //车厢升级文本
        var cashText = carView.cashProgressBar.transform.Find("CashText/Cash");
        // progressText must be set before UpdateView, which resizes it.
        progressText = cashText.GetComponent<TextMeshProUGUI>();
        UpdateView();
        messenger.Post("msg.coincenter.accept.car.idleincome", isHaveManager ? carModel.CarData.YieldSpeed : 0);
        //金币初始化隐藏
        carView.coin.SetActive(false);
    }

    /// <summary>
    /// 接收升级结果
    /// </summary>
    /// <param name="success"></param>
    private void Result(bool success)
    {
        // A failed upgrade changes nothing. On success the view and the idle income are refreshed
        // because the yield changed.
        if (success)
        {
            //升级
            carModel.Upgrade();
            UpdateView();
            messenger.Post("msg.coincenter.accept.car.idleincome", isHaveManager ? carModel.CarData.YieldSpeed : 0);
        }
    }

    /// <summary>
    /// 请求升级
    /// </summary>
    public void RequestUpgrade()
    {
        BigDecimal upgradeNeedCoin = carModel.CarData.UpGradeNeedCoins;
        if (discount != 0)
        {
            messenger.Post("msg.coincenter.request.car.needcoins", upgradeNeedCoin * discount);
        }
        else
        {
            messenger.Post("msg.coincenter.request.car.needcoins", upgradeNeedCoin);
        }
    }

    private void CollectCoin(BigDecimal coins)
    {
        carModel.LoadCoins(coins);
        carView.coin.SetActive(true);
        DropCoin();
        ShowProgress(coins);
    }

    private void MoveSecond()
    {
        if (moveSecond == null)
        {
            // Both leg tweens are kept with SetAutoKill(false) and restarted on later laps instead
            // of being recreated; timeScale is reapplied each time.
            moveSecond = car.transform.DOLocalMoveX(endPositionX, GameModel.CAR_MOVE_SECOND_TIME).OnComplete(Correct);
            moveSecond.SetAutoKill(false);
        }
        else
        {
            moveSecond.Restart();
        }
        moveSecond.timeScale = accelerate;
    }

    private void Correct()
    {
        //计算双倍矿工收益
        var timeState = PlayerPrefs.GetInt("msg.game.promote.doubleincome.state");
        if (timeState == (int)promoteState.IsLooking)
        {
            // The double-income state is read from PlayerPrefs on every delivery, so a load of 540
            // adds 1080 while the state is IsLooking.
            messenger.Post("msg.coincenter.coin.add", carModel.CarData.CarLoadCapacity * 2);
        }
        else
        {
            messenger.Post("msg.coincenter.coin.add", carModel.CarData.CarLoadCapacity);
        }
        carModel.UninstallCoins();

        if (car.transform.localPosition.x >= endPositionX)
        {
            //法1：重设位置
            //法2：顺时针拉回去   
            car.transform.localPosition = new Vector3(startPositionX, startPositionY, 0);
        }
        MoveFirst();
    }

    private void MoveFirst()
    {
        // The button stays off while the car drives, so clicks cannot request coins mid-route.
        carButton.enabled = false;
        if (moveFirst == null)
        {
            moveFirst = car.transform.DOLocalMoveX(firstEndPositionX, GameModel.CAR_MOVE_FIRST_TIME).OnComplete(RequestObtainCoins);
            moveFirst.SetAutoKill(false);
        }
        else
        {
            moveFirst.Restart();
        }
        moveFirst.timeScale = accelerate;
    }

    private void RequestObtainCoins()
    {
        isWaitAccept = true;
        // With no manager, the first call (from the arriving tween) finds the button off and
        // enables it, and a click calls back here. The second call finds it enabled and requests a
        // full capacity's worth.
        if (isHaveManager || carButton.enabled)
        {
            messenger.Post("msg.car.request.msg.collect", carModel.CarData.CarCapacity);
            messenger.Post("msg.car.state", true);
            carButton.enabled = false;
            isWaitAccept = false;
        }
        else
        {
            carButton.enabled = true;
        }
    }

    /// <summary>
    /// 显示进度
    /// </summary>
    /// <param name="load"></param>
    private void ShowProgress(BigDecimal load)
    {
        // Fill time scales with how full the load is: 270 of 540 capacity takes 1 second at
        // timeScale 1, and half that with accelerate 2.
        var t = carView.progress.DOFillAmount(1, (float)(load / carModel.CarData.CarCapacity * duration));
        t.timeScale = accelerate;
        t.OnComplete(SendReduceCoins);
    }

    private void SendReduceCoins()
    {
        // Hiding the coin ends the DropCoin loop after its current fall, and resetting the fill
        // readies the bar for the next load.
        carView.coin.SetActive(false);
        carView.progress.fillAmount = 0;
        messenger.Post("msg.car.request.collect");
        messenger.Post("msg.car.state", false);
        MoveSecond();
    }

    /// <summary>
    /// 掉落金币
    /// </summary>
    private void DropCoin()
    {
        // Repeats a fall from y 2.159 to 1 every 0.5 seconds for as long as the coin stays active.
        if (carView.coin.activeSelf)
        {
            Vector2 localPosition = carView.coin.transform.localPosition;
            localPosition.y = 2.159f;
            carView.coin.transform.localPosition = localPosition;
            carView.coin.transform.DOLocalMoveY(1f, 0.5f).OnComplete(DropCoin);
        }
    }


    private void UpdateView()
    {
        // Needs progressText from Start. SkillDiscount is reused to rewrite the cost text with the
        // current discount before the fitters resize the labels.
        carView.grade.text = "LV" + carModel.CarData.Grade.ToString();
        SkillDiscount(discount);
        carView.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        //速度
        carView.carSpeed.text = carModel.CarData.YieldSpeed.ToString() + "/秒";
        carView.carSpeed.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        //文本宽度变化
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    /// <summary>
    /// 初始化限时双倍收益是否超时
    /// </summary>
    private void InitPromoteTime()
    {
        // A saved exit time of 0 means none was stored. Otherwise, if the value
        // ConvertLongToDateTime gives for it is below the saved countdown, the difference becomes
        // the remaining time (truncated to int for the timer) and double income is marked active.
        // In every other case double income is marked off.
        if (PlayerPrefs.GetInt("msg.game.exit.time") != 0 && TimeUtils.ConvertLongToDateTime(PlayerPrefs.GetInt("msg.game.exit.time")) < PlayerPrefs.GetFloat("msg.game.promote.countdown"))
        {
            remainingTime = PlayerPrefs.GetFloat("msg.game.promote.countdown") - (float)TimeUtils.ConvertLongToDateTime(PlayerPrefs.GetInt("msg.game.exit.time"));
            //设置双倍收益显示
            PlayerPrefs.SetInt("msg.game.promote.doubleincome.state", (int)promoteState.IsLooking);
            StartCountdown((int)remainingTime);
        }
        else
        {
            remainingTime = 0;
            PlayerPrefs.SetInt("msg.game.promote.doubleincome.state", (int)promoteState.NoLooking);
        }
    }

    /// <summary>
    /// 开始限时双倍收益
    /// </summary>
    private void StartCountdown()
    {
        // A remaining time of zero means no countdown runs, so a fresh one of FOUR_TIME starts.
        // Otherwise FOUR_TIME is added and the running timer is replaced, so 600 left becomes
        // 15000.
        if (remainingTime == 0)
        {
            remainingTime = FOUR_TIME;
            StartCountdown((int)remainingTime);
        }
        else
        {
            remainingTime += FOUR_TIME;
            if (countDownTimer != null)
            {
                countDownTimer.Cancel();
            }
            StartCountdown((int)remainingTime);
        }

    }


    private void StartCountdown(int time)
    {
        countDownTimer = new CountDownTimer(1, time, OnTick, OnFinish);
    }

    /// <summary>
    /// 每秒钟回调双倍收益时间
    /// </summary>
    /// <param name="type"></param>
    /// <param name="remainTime"></param>
    private void OnTick(int type, int remainTime)
    {
        // Saving on every tick keeps the stored countdown at most one tick behind for
        // InitPromoteTime on the next launch.
        remainingTime = remainTime;//剩余收益时间
        messenger.Post("msg.progress.send.speed", (float)remainTime);
        //将双倍收益剩余时间，保存至本地
        PlayerPrefs.SetFloat("msg.game.promote.countdown", remainingTime);
    }

    /// <summary>
    /// 到时间结束回调方法
    /// </summary>
    private void OnFinish()
    {
        remainingTime = 0;//剩余收益时间
        messenger.Post("msg.progress.send.speed", remainingTime);
        //存储0
        PlayerPrefs.SetFloat("msg.game.promote.countdown", 0);
        PlayerPrefs.SetFloat("msg.game.promote.maxtime", 0);
        // Marking NoLooking stops Correct from doubling later deliveries.
        PlayerPrefs.SetInt("msg.game.promote.doubleincome.state", (int)promoteState.NoLooking);
    }

    private void OnDestroy()
    {
        // Stores the latest remaining time for the next InitPromoteTime check.
        PlayerPrefs.SetFloat("msg.game.promote.countdown", remainingTime);
    }

}
