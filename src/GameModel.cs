/*
 * Coordinates the mine's game loop. It builds the per-area models, listens for UI requests on the
 * Messenger, and drives the elevator and the car as chains of UniTask delays. The elevator goes
 * down floor by floor collecting corridor coins until it is full or has passed the last corridor,
 * then returns to the top and unloads onto the ground store. The car takes ground coins, waits,
 * and adds them to the running total. Manager callbacks set the speed multipliers and decide
 * whether these cycles restart on their own, and each change of manager or level recalculates idle
 * income.
 */
using BFF;
using System;
using System.Numerics;
using UniRx.Async;

public class GameModel
{
    //类型
    public const int TYPE_ELEVATOR = -1;
    /// <summary>
    /// The negative codes keep the elevator and car apart from corridor types, which every switch
    /// below sends to its default branch.
    /// </summary>
    public const int TYPE_CAR = -2;
    //转移过后的距离
    private const float moveDistance = 2.6f;
    /// <summary>
    /// Car waits in seconds at speed 1: the first comes before loading, the second between loading
    /// and delivery. Both are divided by carAccelerate.
    /// </summary>
    public const float CAR_MOVE_FIRST_TIME = 1.3f;
    public const float CAR_MOVE_SECOND_TIME = 2.6f;
    ElevatorGameModel elevatorGameModel;
    GroundGameModel groundGameModel;
    CarGameModel carGameModel;
    ICorridorGameModel corridorGameModel;
    TopTitileGameModel topTitileGameModel;

    Messenger messenger;
    /// <summary>
    /// Corridor count, taken from InitCorridor and raised by one for each corridor bought. The
    /// elevator never descends past this floor.
    /// </summary>
    int corridorCount = 0;
    /// <summary>
    /// 移动次数
    /// </summary>
    int moveCount = 0;
    /// <summary>
    /// 当前电梯移动的方向（true）向上，（false）向下
    /// </summary>
    bool elevatorState = false;

    /// <summary>
    /// True while the elevator waits at the top between trips. MoveDown clears it, and unloading at
    /// the ground sets it again.
    /// </summary>
    bool isElevatorComplete = true;

    /// <summary>
    /// Target vertical coordinate of the next move: 1 at the top, -1.95 for the first floor, then
    /// 2.6 lower per floor. For example, floor 3 is -1.95 - 2 * 2.6 = -7.15.
    /// </summary>
    float end = 1;

    float elevatorAccelerate = 1;

    /// <summary>
    /// Stops ElevatorHavaManager from starting a trip during construction. The constructor starts
    /// the first trip itself and clears this flag at its end.
    /// </summary>
    bool isFirstStartElevator = true;

    bool isElevatorHaveManager = false;

    float carAccelerate = 1;

    bool isCarHaveManager = false;

    /// <summary>
    /// Set when the car wants coins. If the ground was empty, the ground's refill callback reads it
    /// to retry collection.
    /// </summary>
    bool isWaitAccept = false;

    /// <summary>
    /// Set from a collection until its load is delivered; no other collection starts meanwhile.
    /// </summary>
    bool isCarLoading = false;

    /// <summary>
    /// Order matters here: subscriptions and models come first, and applying each manager sets the
    /// speed and manager flags. Only then are the corridors counted and the elevator and car cycles
    /// started.
    /// </summary>
    public GameModel(Messenger messenger)
    {
        this.messenger = messenger;
        MessengerSubscribe(messenger);
        topTitileGameModel = new TopTitileGameModel(messenger);
        corridorGameModel = new CorridorGameModel(messenger);
        corridorGameModel.SetCallback(AddCash);
        elevatorGameModel = new ElevatorGameModel(messenger, ElevatorUpdateAccelerate, ElevatorHavaManager);
        elevatorGameModel.StartElevatorManager();
        groundGameModel = new GroundGameModel(messenger);
        groundGameModel.GroundRequestCallback(SendCollectCoinsCar);
        carGameModel = new CarGameModel(messenger, CarUpdateAccelerate, CarHavaManager);
        carGameModel.StartCarMannager();

        corridorCount = corridorGameModel.InitCorridor();
        startElevator();

        StartCar();
        isFirstStartElevator = false;
    }

    /// <summary>
    /// A newly present manager starts a collection at once. The car's yield counts toward idle
    /// income only while a manager runs it.
    /// </summary>
    private void CarHavaManager(bool haveManager)
    {
        isCarHaveManager = haveManager;
        if (isCarHaveManager)
        {
            isWaitAccept = true;
            CollectCoins();
        }
        if (isCarHaveManager)
            topTitileGameModel.CaculateCarIndleIncome(carGameModel.GetCarYieldSpeed());
        else
            topTitileGameModel.CaculateCarIndleIncome(0);
    }

    private void CarUpdateAccelerate(float accelerate)
    {
        carAccelerate = accelerate;
        messenger.Post("msg.car.move.accelerate", carAccelerate);
    }

    /// <summary>
    /// Hiring a manager while the elevator waits at the top starts an automatic trip, except during
    /// construction.
    /// </summary>
    private void ElevatorHavaManager(bool haveManager)
    {
        isElevatorHaveManager = haveManager;
        if (isElevatorHaveManager && isElevatorComplete && !isFirstStartElevator)
        {
            InitMoveDown(elevatorAccelerate);
        }
        if (isElevatorHaveManager)
            topTitileGameModel.CaculateElevatorIndleIncome(elevatorGameModel.GetElevatorYieldSpeed());
        else
            topTitileGameModel.CaculateElevatorIndleIncome(0);

    }

    private void ElevatorUpdateAccelerate(float accelerate)
    {
        elevatorAccelerate = accelerate;
    }

    void MessengerSubscribe(Messenger messenger)
    {
        this.messenger = messenger;
        messenger.Subscribe<int>("msg.request.upgrade", Upgrade);
        messenger.Subscribe<bool>("msg.request.mine", AddMine);
        messenger.Subscribe<bool>("msg.elevator.on.click", AddOnClickElevatorListener);
        messenger.Subscribe<bool>("msg.car.on.click", AddOnClickCarListener);
        messenger.Subscribe<int>("msg.game.employ.manager", ChangeManager);
        messenger.Subscribe<int>("msg.game.fire.manager", ChangeManager);
        messenger.Subscribe<int>("msg.manager.skill.click", StartSkill);
    }

    /// <summary>
    /// Routes by type code: the elevator and car constants go to their own models, and any other
    /// value is passed on as a corridor type.
    /// </summary>
    private void ChangeManager(int type)
    {
        switch (type)
        {
            case TYPE_ELEVATOR:
                elevatorGameModel.ChangeManager();
                break;
            case TYPE_CAR:
                carGameModel.ChangeManager();
                break;
            default:
                corridorGameModel.ChangeManager(type);
                break;
        }
    }

    private void StartSkill(int type)
    {
        switch (type)
        {
            case TYPE_ELEVATOR:
                elevatorGameModel.StartSkill();
                break;
            case TYPE_CAR:
                carGameModel.StartSkill();
                break;
            default:
                corridorGameModel.StartSkill(type);
                break;
        }
    }

    /// <summary>
    /// Cash earned by corridors is forwarded to the top bar model.
    /// </summary>
    void AddCash(long cash)
    {
        topTitileGameModel.AddCash(cash);
    }

    /// <summary>
    /// 电梯
    /// </summary>
    private void startElevator()
    {
        // Only a managed elevator starts by itself; otherwise it waits for a click.
        if (isElevatorHaveManager && isElevatorComplete)
        {
            InitMoveDown(elevatorAccelerate);
        }
    }

    /// <summary>
    /// At the top, a new trip starts only when a manager is present. Partway through a trip, the
    /// next floor down is always taken.
    /// </summary>
    private void InitMoveDown(float accelerate)
    {
        if (isElevatorComplete)
        {
            if (isElevatorHaveManager)
                MoveDown(elevatorAccelerate);
        }
        else
        {
            MoveDown(elevatorAccelerate);
        }
    }

    /// <summary>
    /// One step down: set the target, mark the elevator busy, count the floor, animate, and wait
    /// the travel time. It then asks corridor moveCount for as many coins as still fit and starts
    /// loading.
    /// </summary>
    async UniTask MoveDown(float accelerate)
    {
        if (moveCount == 0)
            end = -1.95f;
        else
            end -= moveDistance;
        elevatorState = false;
        isElevatorComplete = false;
        moveCount++;
        elevatorGameModel.UpdateMoveView(end, ElevatorModel.MOVE_ONE_FLOOR_TIME / accelerate);
        await UniTask.Delay(TimeSpan.FromSeconds(ElevatorModel.MOVE_ONE_FLOOR_TIME / accelerate));
        showProgress(corridorGameModel.Inquire(moveCount, elevatorGameModel.ElevatorRemainingSpace()), accelerate);
    }

    private void InitMoveUp(float accelerate)
    {
        end = 1;
        // MoveUp runs synchronously up to its first await, so it reads moveCount before the reset
        // below. The return time therefore covers every floor descended; for example, 3 floors at
        // speed 1 take 3 * MOVE_ONE_FLOOR_TIME.
        MoveUp(accelerate);
        moveCount = 0;
        elevatorState = true;
    }

    async UniTask MoveUp(float accelerate)
    {
        elevatorGameModel.UpdateMoveView(end, ElevatorModel.MOVE_ONE_FLOOR_TIME * moveCount / elevatorAccelerate);
        await UniTask.Delay(TimeSpan.FromSeconds(ElevatorModel.MOVE_ONE_FLOOR_TIME * moveCount / elevatorAccelerate));
        showProgress(elevatorGameModel.NeedUninstallElevatorCoins(), accelerate);
    }

    /// <summary>
    /// Waits the loading time computed by the elevator model, then decides the next move.
    /// </summary>
    async UniTask showProgress(BigDecimal coins, float accelerate)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(elevatorGameModel.UpdateShowProgressView(coins, accelerate)));
        isMoveDirection();
    }

    /// <summary>
    /// At the top, the load goes to the ground and the trip ends; on a floor, the picked-up coins
    /// are added to the load and deducted from the corridor. The elevator keeps going down while
    /// corridors remain below and room is left, and otherwise returns up. After unloading moveCount
    /// is 0, so a managed elevator sets off again at once.
    /// </summary>
    void isMoveDirection()
    {
        if (elevatorState)
        {
            groundGameModel.AddCoins(elevatorGameModel.UninstallCoin());
            isElevatorComplete = true;
            messenger.Post("msg.ground.addcoin");
        }
        else
        {
            corridorGameModel.DumpCoins(moveCount, elevatorGameModel.CollectCoinEnd());
        }

        if (moveCount < corridorCount && elevatorGameModel.HasRoom())
        {
            InitMoveDown(elevatorAccelerate);
        }
        else
        {
            InitMoveUp(elevatorAccelerate);
        }
    }

    /// <summary>
    /// A click starts a trip only when no manager drives the elevator and it is waiting at the top.
    /// </summary>
    void AddOnClickElevatorListener(bool clicked)
    {
        if (clicked && !isElevatorHaveManager && isElevatorComplete)
            MoveDown(elevatorAccelerate);
    }

    /// <summary>
    /// 搬运员
    /// </summary>
    void StartCar()
    {
        MoveFirst();
    }

    /// <summary>
    /// First leg of the car cycle. With a manager, the car collects when the wait ends; without
    /// one, it waits for a click.
    /// </summary>
    async UniTask MoveFirst()
    {
        await UniTask.Delay(TimeSpan.FromSeconds(CAR_MOVE_FIRST_TIME / carAccelerate));
        MoveFirstEnd();
    }

    void MoveFirstEnd()
    {
        if (isCarHaveManager)
        {
            isWaitAccept = true;
            CollectCoins();
        }
    }

    /// <summary>
    /// The isCarLoading guard stops manager, click and ground-refill triggers from starting two
    /// loads at once. When the ground gives nothing, isWaitAccept stays set, so the next deposit on
    /// the ground retries.
    /// </summary>
    public void CollectCoins()
    {
        if (isCarLoading)
            return;
        BigDecimal loadCoins = RequestCoinsCollectGround(carGameModel.GetCarCapacity());
        if (loadCoins != 0)
        {
            isCarLoading = true;
            ShowProgress(loadCoins);
            isWaitAccept = false;
        }
    }

    /// <summary>
    /// Loading time comes from the car model and is divided by the multiplier. Coins move from the
    /// ground to the car only after the wait.
    /// </summary>
    async UniTask ShowProgress(BigDecimal loadCoins)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(carGameModel.UpdateShowProgressView(loadCoins) / carAccelerate));
        carGameModel.CarLoadCoins(loadCoins);
        groundGameModel.ReduceCoins(loadCoins);
        MoveSecond();
    }

    /// <summary>
    /// Delivery: after the second wait, the car's coins go into the total, the loading lock is
    /// released and the cycle starts over.
    /// </summary>
    async UniTask MoveSecond()
    {
        await UniTask.Delay(TimeSpan.FromSeconds(CAR_MOVE_SECOND_TIME / carAccelerate));
        BigDecimal loadCoins = carGameModel.UninstallCoins();
        isCarLoading = false;
        topTitileGameModel.AddSumCoins(loadCoins);
        MoveFirst();
    }

    /// <summary>
    /// Clicks count only while no manager runs the car.
    /// </summary>
    void AddOnClickCarListener(bool clicked)
    {
        if (clicked && !isCarHaveManager)
        {
            isWaitAccept = true;
            CollectCoins();
        }
    }

    /// <summary>
    /// Asks the ground for up to the car's capacity and gets 0 back when the ground is empty.
    /// </summary>
    private BigDecimal RequestCoinsCollectGround(BigDecimal loadCoins)
    {
        BigDecimal canDumpCoins = groundGameModel.RepoenseCoinsCar(loadCoins);
        if (canDumpCoins != 0)
        {
            return canDumpCoins;
        }
        else
        {
            return 0;
        }
    }

    private void SendCollectCoinsCar()
    {
        if (isWaitAccept)
            CollectCoins();
    }

    /// <summary>
    /// Each branch has the top bar model take payment before the upgrade. Elevator and car idle
    /// income is then refreshed, counting only while a manager runs them.
    /// </summary>
    private void Upgrade(int type)
    {
        switch (type)
        {
            case TYPE_CAR:
                BigDecimal carIndleIncome = carGameModel.UpGrade(topTitileGameModel.Upgrade(carGameModel.GetUpGradeNeedCoins()));
                topTitileGameModel.CaculateCarIndleIncome(isCarHaveManager ? carIndleIncome : 0);
                break;
            case TYPE_ELEVATOR:
                BigDecimal elevatorIndleIncome = elevatorGameModel.UpGrade(topTitileGameModel.Upgrade(elevatorGameModel.GetUpGradeNeedCoins()), corridorCount);
                topTitileGameModel.CaculateElevatorIndleIncome(isElevatorHaveManager ? elevatorIndleIncome : 0);
                break;
            default:
                if (topTitileGameModel.Upgrade(corridorGameModel.UpgradeNeedCoins(type)))
                {
                    corridorGameModel.UpgradeMiner(type);
                    messenger.Post("msg.coincenter.respone.corridor.result");
                }
                break;
        }
    }

    /// <summary>
    /// Buys a corridor with coins or with cash. Either way the corridor count grows and the
    /// elevator's yield speed and idle income are recomputed, but only the coin path posts
    /// msg.step.mine.
    /// </summary>
    private void AddMine(bool payWithCoins)
    {
        if (payWithCoins)
        {
            if (topTitileGameModel.AddCorridorUpdate(corridorGameModel.AddCorridorNeedCoins()))
            {
                corridorGameModel.CreateCorridor();
                corridorCount++;
                BigDecimal elevatorIndleIncome = elevatorGameModel.AddCorridor(corridorCount);
                topTitileGameModel.CaculateElevatorIndleIncome(isElevatorHaveManager ? elevatorIndleIncome : 0);
                messenger.Post("msg.step.mine");
            }
        }
        else
        {
            if (topTitileGameModel.AddCorridorCashUpdate(corridorGameModel.AddCorridorNeedCash()))
            {
                corridorGameModel.CreateCorridor();
                corridorCount++;
                BigDecimal elevatorIndleIncome = elevatorGameModel.AddCorridor(corridorCount);
                topTitileGameModel.CaculateElevatorIndleIncome(isElevatorHaveManager ? elevatorIndleIncome : 0);
            }
        }
    }

    public void SaveGameData()
    {
        groundGameModel.SaveModelData();
        carGameModel.SaveModelData();
        elevatorGameModel.SaveModelData();
        corridorGameModel.SaveModelData();
        topTitileGameModel.SaveModelData();
    }
}
