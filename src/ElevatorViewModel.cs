/*
 * Runs the elevator's trip cycle and its upgrade panel. A trip starts from the button, or by
 * itself while a manager is present. The car tweens down one floor at a time, tells the corridor
 * on that floor how much room is left, fills the progress bar for the coins it gets back and adds
 * them to the load. It continues until floors or room run out, then returns to the top and unloads
 * into the ground store. moveCount, end, elevatorState and isComplete carry the trip's position
 * and phase between these tween and message callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using TMPro;
using BFF;

public class ElevatorViewModel : MonoBehaviour
{
    private int moveCount;
    private ElevatorView elevatorView;
    private GameObject elevator;
    private Button elevatorButton;
    private TextMeshProUGUI progressText;
    private Messenger messenger;
    private ElevatorModel elevatorModel;
    /// <summary>
    /// Gap between floors in local units: floor 1 is at -1.95, so floor 2 is at -4.55.
    /// </summary>
    private const float moveDistance = 2.6f;
    private IntAndBigDecimal mineAndCoin;
    private BigDecimal collectCoin;
    private bool elevatorState = false;
    /// <summary>
    /// Target local Y of the next tween; 1 is the top, used for the return trip.
    /// </summary>
    private volatile float end = 1f;
    private int corridorCount = 1;
    private float accelerate = 1;
    /// <summary>
    /// False from the start of a trip until its coins are unloaded at the top.
    /// </summary>
    private bool isComplete = true;
    private bool isHaveManager = false;
    /// <summary>
    /// 升级电梯折扣
    /// </summary>
    private float discount = 0;

    private void Awake() {
        Context context = gameObject.GetContext();
        elevatorModel = context.Get<ElevatorModel>();
        messenger = context.Get<Messenger>();
        // The MANAGER_TYPE_ELEVATOR suffix on the manager topics selects the elevator's channel; the manager
        // view model posts on the same keys.
        messenger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitMineCount);
        messenger.Subscribe<CorridorData>("msg.corridors.add.corridor", AddMine);
        messenger.Subscribe<BigDecimal>("msg.corridors.repoense.msg.collect", CollectCoins);
        messenger.Subscribe<bool>("msg.coincenter.respone.elevator.result", Result);
        messenger.Subscribe<bool>("msg.corridors.miner.haveManager" + ManagerModel.MANAGER_TYPE_ELEVATOR, IsHaveManager);
        messenger.Subscribe<float>("msg.manager.accelerate" + ManagerModel.MANAGER_TYPE_ELEVATOR, SkillAccelerate);
        messenger.Subscribe<float>("msg.manager.discount" + ManagerModel.MANAGER_TYPE_ELEVATOR, SkillDiscount);
        InitMineAndCoin();
        InitElevatorView();
    }

    /// <summary>
    /// With no corridors the button is disabled, so no trip can start.
    /// </summary>
    private void InitMineCount(IReadOnlyList<CorridorData> datas) {
        corridorCount = datas.Count;
        if (corridorCount == 0) {
            elevatorButton.enabled = false;
        }
    }
    private void AddMine(CorridorData msg) {
        corridorCount++;
        // The button comes back only when no manager runs the car and no trip is under way. Idle
        // income is posted only while a manager is present; otherwise 0 is posted.
        if (corridorCount != 0 && !isHaveManager && isComplete) {
            elevatorButton.enabled = true;
        }
        elevatorModel.ElevatorData.YieldSpeed = elevatorModel.GetLiftEarningsSpeed(elevatorModel.ElevatorData.ElevatorCapacity, corridorCount);
        messenger.Post<BigDecimal>("msg.coincenter.accept.elevator.idleincome", isHaveManager ? elevatorModel.ElevatorData.YieldSpeed : 0);
        elevatorView.elevatorSpeed.text = elevatorModel.ElevatorData.YieldSpeed.ToString() + "/秒";
    }
    private void CollectCoins(BigDecimal coins) {
        collectCoin = coins;
        showProgress(collectCoin);
    }
    /// <summary>
    /// 升级结果
    /// </summary>
    /// <param name="success">true升级成功 false 升级失败</param>
    private void Result(bool success) {
        // Reply to the cost posted by RequestUpgrade. Only a success upgrades the model and
        // refreshes the panel and the income.
        if (success) {
            elevatorModel.upGrade(corridorCount);
            UpdateView();
            messenger.Post<BigDecimal>("msg.coincenter.accept.elevator.idleincome", isHaveManager ? elevatorModel.ElevatorData.YieldSpeed : 0);
        }
    }

    void IsHaveManager(bool haveManager) {
        isHaveManager = haveManager;
        // A manager arriving while the car is idle starts a trip at once.
        if (isComplete && isHaveManager) {
            InitMoveDown();
        }
        if(!isHaveManager) {
            messenger.Post<BigDecimal>("msg.coincenter.accept.elevator.idleincome", 0);
        } else {
            messenger.Post<BigDecimal>("msg.coincenter.accept.elevator.idleincome", elevatorModel.ElevatorData.YieldSpeed);
        }
    }

    void SkillAccelerate(float speed) {
        accelerate = speed;
        
    }

    void SkillDiscount(float reduceCostPercent) {
        discount = reduceCostPercent;
        // A nonzero discount multiplies the cost, for example 1000 coins with 0.8 shows 800. A
        // discount of 0 shows the full cost.
        if (discount != 0) {
            elevatorView.needCoin.text = (elevatorModel.ElevatorData.UpGradeNeedCoins * discount).ToString();
        } else {
            elevatorView.needCoin.text = elevatorModel.ElevatorData.UpGradeNeedCoins.ToString();
        }
        
    }

    private void InitMineAndCoin() {
        mineAndCoin = new IntAndBigDecimal();
        collectCoin = BigDecimal.Zero;
    }

    private void InitElevatorView() {
        elevatorView = GameObject.Find("Elevator").GetComponent<ElevatorView>();
        elevator = elevatorView.Elevator;
        elevatorButton = elevatorView.ElevatorButton.GetComponent<Button>();
        elevatorButton.onClick.AddListener(InitMoveDown);
        elevatorView.upgrade.onClick.AddListener(RequestUpgrade);
    }

    /// <summary>
    /// 请求升级
    /// </summary>
    private void RequestUpgrade() {
        BigDecimal needCoins = elevatorModel.ElevatorData.UpGradeNeedCoins;
        if(discount != 0) {
            messenger.Post<BigDecimal>("msg.coincenter.request.elevator.needcoins", needCoins * discount);
        } else {
            messenger.Post<BigDecimal>("msg.coincenter.request.elevator.needcoins", needCoins);
        }
        
    }

    void Start() {
        Transform progress = elevatorView.cashProgressBar.transform.Find("CashText/Cash");
        progressText = progress.GetComponent<TextMeshProUGUI>();
        UpdateView();
        messenger.Post<BigDecimal>("msg.coincenter.accept.elevator.idleincome", isHaveManager ? elevatorModel.ElevatorData.YieldSpeed : 0);
        if (isHaveManager) {
            InitMoveDown();
        } else {
            elevatorButton.enabled = true;
        }
        
    }

    private void InitMoveDown() {
        // An enabled button means no trip was under way, so it is disabled here to stop a second
        // trip from starting. On a trip's first floor end becomes -1.95, which overrides the step
        // just taken.
        if (elevatorButton.enabled) {
            end -= moveDistance;
            elevatorButton.enabled = false;
        }
        if (moveCount == 0) {
            end = -1.95f;
        }
        elevatorState = false;
        isComplete = false;
        MoveDown();
    }

    private void MoveDown() {
        // The speed multiplier is read only when the tween is created, so a change applies from
        // the next floor. After this, moveCount holds the number of the floor being reached.
        elevator.transform.DOLocalMoveY(end, ElevatorModel.MOVE_ONE_FLOOR_TIME).OnComplete(sendCorridorMsg).timeScale = accelerate;
        moveCount++;
    }

    private void sendCorridorMsg() {
        Debug.Log("mineAndCoin.Layer:" + moveCount);
        mineAndCoin.Data1 = moveCount;
        BigDecimal elevatorCapacity = elevatorModel.ElevatorData.ElevatorCapacity;
        BigDecimal elevatorLoadCapacity = elevatorModel.ElevatorData.ElevatorLoadCapacity;
        BigDecimal remainingSpace = elevatorCapacity - elevatorLoadCapacity;
        mineAndCoin.Data2 = remainingSpace;
        messenger.Post<IntAndBigDecimal>("msg.elevator.msgcollectcoins", mineAndCoin);
    }

    private void InitMoveUp() {
        // MoveUp reads moveCount before it is zeroed, because the return takes one floor time per
        // floor visited; for example, 3 floors take three times MOVE_ONE_FLOOR_TIME.
        MoveUp();
        moveCount = 0;
        elevatorState = true;
    }

    private void MoveUp() {
        elevator.transform.DOLocalMoveY(1, ElevatorModel.MOVE_ONE_FLOOR_TIME * moveCount).OnComplete(sendGroundMsg).timeScale = accelerate;
    }

    private void sendGroundMsg() {
        showProgress(elevatorModel.ElevatorData.ElevatorLoadCapacity);
    }

    private void showProgress(BigDecimal coins) {
        // Fill time is coins / capacity × 2 seconds, so half a load fills in 1 s. When the fill
        // completes, isMoveDirection picks the next move.
        elevatorView.progress.DOFillAmount(1f, (float)(coins / elevatorModel.ElevatorData.ElevatorCapacity * 2)).OnComplete(isMoveDirection);
    }

    private void isMoveDirection() {
        elevatorView.progress.fillAmount = 0;
        if (elevatorState) {
            uninstallCoin();
            elevatorView.ElevatorButton.GetComponent<SpriteRenderer>().sprite = elevatorView.empty;
            isComplete = true;
        } else {
            collectCoinEnd();
            // A full load shows the whole sprite, and half or more shows the half sprite. Below
            // half, the sprite is left unchanged.
            if (elevatorModel.ElevatorData.ElevatorLoadCapacity / elevatorModel.ElevatorData.ElevatorCapacity == 1) {
                elevatorView.ElevatorButton.GetComponent<SpriteRenderer>().sprite = elevatorView.whole;
            } else if (elevatorModel.ElevatorData.ElevatorLoadCapacity / elevatorModel.ElevatorData.ElevatorCapacity >= 0.5f) {
                elevatorView.ElevatorButton.GetComponent<SpriteRenderer>().sprite = elevatorView.half;
            }
        }


        if (isComplete && !isHaveManager) {
            elevatorButton.enabled = true;
        }
        // A disabled button means a trip is running or a manager is present, so the car goes on.
        // Mid-trip, end drops 2.6 to the next floor. At the top with moveCount 0, end becomes -1.6
        // and then -1.95 in InitMoveDown, which starts a new trip. Without a manager, the car
        // waits at the top for a press.
        if (moveCount < corridorCount && elevatorModel.ElevatorData.ElevatorCapacity > elevatorModel.ElevatorData.ElevatorLoadCapacity) {
            if (!elevatorButton.enabled) {
                end -= moveDistance;
                InitMoveDown();
            }
        } else {
            end = 1;
            InitMoveUp();
        }
    }
    private void uninstallCoin() {
        messenger.Post<BigDecimal>("msg.ground.addcoin", elevatorModel.ElevatorData.ElevatorLoadCapacity);
        elevatorModel.reduceElevatorCoin();
    }
    private void collectCoinEnd() {
        Debug.Log("收集完成：" + collectCoin + "金币");
        messenger.Post<int>("msg.elevator.collectcoins", moveCount);
        elevatorModel.addElevatorCoin(collectCoin);

    }

    void Update()
    {
        
    }

    private void UpdateView() {
        elevatorView.grade.text = "LV" + elevatorModel.ElevatorData.Grade;
        // Re-applies the current discount so the cost text shows the new grade's cost.
        SkillDiscount(discount);
        elevatorView.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        elevatorView.elevatorSpeed.text = elevatorModel.ElevatorData.YieldSpeed.ToString() + "/秒";
        elevatorView.elevatorSpeed.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
