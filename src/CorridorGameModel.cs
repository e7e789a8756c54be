/*
 * Runs the mine corridors per floor. CorridorModel holds each floor's data, MinerGameModel times
 * the miners' trips, ManagerModel tracks manager skills and CorridorBottomModel prices the next
 * corridor. The constructor only subscribes to miner clicks, and InitCorridor creates all the
 * models, so it has to run before any other call. Floors are 1-based throughout. Results go out as
 * messenger posts, and the cash from upgrades goes out through the AddCash callback.
 */
using BFF;
using System;

public class CorridorGameModel:ICorridorGameModel
{
	/// <summary>
	/// Receives the cash reward that CorridorModel.Upgrade returns, which is 0 unless a grade band
	/// was completed.
	/// </summary>
	public delegate void AddCash (long cash);

	private Messenger messenger;
	private CorridorModel corridorModel;
	private ManagerModel managerModel;
	private MinerGameModel minerGameModel;
	private CorridorBottomModel corridorBottomModel;
	private AddCash addCash;
	public CorridorGameModel (Messenger messenger)
	{
		this.messenger = messenger;
		SubscribMessage ();
	}

	/// <summary>
	/// Must be set before UpgradeMiner, which invokes it.
	/// </summary>
	public void SetCallback (AddCash addCash)
	{
		this.addCash = addCash;
	}

	private void SubscribMessage ()
	{
		// Miner clicks are passed to minerGameModel, which exists only after InitCorridor.
		messenger.Subscribe<IntAndInt> ("msg.miner.click", OnMinerClick);
	}

	public void ChangeManager (int floor)
	{
		// Posts the floor's current manager, applies its effects, then recomputes total idle
		// income, since managed floors are the only ones that count.
		messenger.Post ("msg.manager.change.ui", new IntAndManagerData (floor, managerModel.CurManager (floor)));
		UpdateManagerData (floor);
		UpdateYieldSpeed ();
	}

	public void StartSkill (int floor)
	{
		managerModel.ChangeSkillTime (floor);
		UpdateManagerData (floor);
	}

	/// <summary>
	/// The same four-state logic as the car's, but keyed by floor. Acceleration goes to the miners
	/// and the discount to the floor's upgrade cost. The finish callbacks capture the floor so that
	/// each floor re-evaluates itself.
	/// </summary>
	private void UpdateManagerData (int floor)
	{
		ManagerData data = managerModel.CurManager (floor);
		IntAndInt msg;
		if (data == null) {
			msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_NO);
			ChangeManager (floor, false);
			Accelerate (new IntAndFloat (floor, 1f));
			Discount (new IntAndFloat (floor, 0f));
		} else {
			ChangeManager (floor, true);
			// An active skill applies only its own effect and keeps the other one neutral.
			if (DateTime.Now < data.accelerateEndTime) {
				if (data.skillType == ManagerData.SKILL_ACCELERATE) {
					msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_ACCELERATE_ACTIVE);
					Discount (new IntAndFloat (floor, 0f));
					Accelerate (new IntAndFloat (floor, data.multiplySpeed));
				} else {
					msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_DISCOUNT_ACTIVE);
					Discount (new IntAndFloat (floor, data.reduceCostPercent));
					Accelerate (new IntAndFloat (floor, 1));
				}
				// Rounded up so the timer ends at or after the end time, and the re-check then
				// moves to cooling.
				int remain = (int)Math.Ceiling ((data.accelerateEndTime - DateTime.Now).TotalSeconds);
				managerModel.AddTimer (floor, new CountDownTimer (floor, remain, UpdateCountDown, () => {
					UpdateManagerData (floor);
				}));
			} else {
				// Both the cooling and the ready states run at normal speed with no discount.
				Discount (new IntAndFloat (floor, 0f));
				Accelerate (new IntAndFloat (floor, 1f));
				if (DateTime.Now < data.coolingEndTime) {
					if (data.skillType == ManagerData.SKILL_ACCELERATE) {
						msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_ACCELERATE_COOLING);
					} else {
						msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_DISCOUNT_COOLING);
					}
					int remain = (int)Math.Ceiling ((data.coolingEndTime - DateTime.Now).TotalSeconds);
					managerModel.AddTimer (floor, new CountDownTimer (floor, remain, UpdateCountDown, () => {
						UpdateManagerData (floor);
					}));
				} else {
					if (data.skillType == ManagerData.SKILL_ACCELERATE) {
						msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_ACCELERATE_NORMAL);
					} else {
						msg = new IntAndInt (floor, BaseManagerViewModel.MANAGER_DISCOUNT_NORMAL);
					}
				}
			}
		}
		messenger.Post ("msg.manager.status.change", msg);
	}

	public void UpdateCountDown (int floor, int remainTime)
	{
		messenger.Post ("msg.manager.skill.count.down", new IntAndInt (floor, remainTime));
	}

	private void Accelerate (IntAndFloat msg)
	{
		// The grade tells MinerGameModel how many miners the floor has, through MinerModel.MaxId.
		int grade = corridorModel.Grade (msg.Data1);
		minerGameModel.ChangeVelocity (msg.Data1, msg.Data2, grade);
	}

	private void Discount (IntAndFloat msg)
	{
		// The fraction is stored and the cost recomputed in CorridorModel, then the new cost is
		// posted.
		corridorModel.Discount (msg.Data1, msg.Data2);
		UpdateCostCoinsView (msg.Data1);
	}

	private void ChangeManager (int floor, bool haveManager)
	{
		// Miners read this flag after each trip to decide whether to start the next trip on their
		// own.
		corridorModel.ChangeManager (floor, haveManager);
	}


	private void OnMinerClick (IntAndInt msg)
	{
		minerGameModel.OnMinerClick (msg.Data1, msg.Data2);
	}

	/// <summary>
	/// The order matters: data is loaded first, the bottom model is sized from the corridor count,
	/// the miners are built from the loaded data, and manager effects come last because they need
	/// the miners. Returns the number of corridors loaded.
	/// </summary>
	public int InitCorridor ()
	{
		corridorModel = new CorridorModel ();
		corridorBottomModel = new CorridorBottomModel (corridorModel.CorridorCount);
		managerModel = new ManagerModel ();
		messenger.Post ("msg.corridors.init.view", corridorModel.Alldatas ());
		minerGameModel = new MinerGameModel (messenger, corridorModel);
		minerGameModel.SetCallback (AddCoins);
		messenger.Post ("msg.corridors.bottom.ui", new LongAndBigDecimal (corridorBottomModel.CostCash, corridorBottomModel.CostCoin));
		InitManagerData ();
		return corridorModel.Alldatas ().Count;
	}

	private void InitManagerData ()
	{
		// Floors run from 1 to count, matching the index = floor - 1 rule in CorridorModel.
		for (int i = 1; i <= corridorModel.Alldatas ().Count; i++) {
			ChangeManager (i);
		}
	}

	public void CreateCorridor ()
	{
		// The new corridor gets the next floor number and its derived costs are already filled in.
		CorridorData data = corridorModel.AddCorridor ();
		corridorBottomModel.UpgradeData ();
		messenger.Post ("msg.corridors.add.corridor", data);
		messenger.Post ("msg.corridors.bottom.ui", new LongAndBigDecimal (corridorBottomModel.CostCash, corridorBottomModel.CostCoin));
		// A new floor starts with one miner, id 1.
		minerGameModel.AddMiner (data.Floor, 1);
		// The new floor is the last one, so CorridorCount is its floor number.
		ChangeManager (corridorModel.CorridorCount);
	}

	private void AddCoins (int floor)
	{
		// Called when a miner trip completes; adds one trip's worth of coins to the floor.
		corridorModel.AddCoins (floor);
		UpdateCoinCountView (floor);
	}

	public void UpgradeMiner (int floor)
	{
		// The grade goes up first, so the miner check and the view posts below see the new grade.
		addCash.Invoke (corridorModel.Upgrade (floor));
		minerGameModel.Upgrade (floor);
		UpdateView (floor);
		UpdateYieldSpeed ();
	}

	public BigDecimal AddCorridorNeedCoins ()
	{
		return corridorBottomModel.CostCoin;
	}

	public long AddCorridorNeedCash ()
	{
		return corridorBottomModel.CostCash;
	}

	public BigDecimal UpgradeNeedCoins (int floor)
	{
		return corridorModel.UpgrageNeedCoin (floor);
	}

	public BigDecimal AddManagerNeedCoins (int floor)
	{
		return MineManagerPool.getInstance ().EmployManagerCost ();
	}

	public BigDecimal Inquire (int floor, BigDecimal capacity)
	{
		BigDecimal count;
		// Returns the smaller of the capacity and the floor's coins: a capacity of 50 with 30
		// coins gives 30, and a capacity of 20 gives 20. Nothing is changed.
		if (capacity >= corridorModel.CoinsCount (floor)) {
			count = corridorModel.CoinsCount (floor);

		} else {
			count = capacity;
		}

		return count;
	}

	public void DumpCoins (int floor, BigDecimal moveCoins)
	{
        BFFLog.Debug("moveCoins:"+moveCoins);
		// CorridorModel clamps the count at 0, so taking more than is there leaves 0.
		corridorModel.SubtractCoins (floor, moveCoins);
		UpdateCoinCountView (floor);
	}

	public void UpdateYieldSpeed ()
	{
		// Sums yield speed only over floors whose manager is in use. Two managed floors at 3.2 and
		// 160 give 163.2, and floors without a manager add nothing.
		BigDecimal yieldSpeed = 0;
		foreach (ManagerData data in MineManagerPool.getInstance ().ManagerDatas) {
			// Managers assigned outside 1..CorridorCount are skipped, so the per-floor lookup
			// stays in range.
			if (data.isUsing && data.floor >= 1 && data.floor <= corridorModel.CorridorCount) {
				yieldSpeed += corridorModel.YieldSpeed (data.floor);
			}
		}
		TopTitileGameModel.Instance.CaculateCorridorIndleIncome (yieldSpeed);
	}

	private void UpdateView (int floor)
	{
		UpdateGrade (floor);
		UpdateCostCoinsView (floor);
		UpdateYieldSpeedView (floor);
		UpdateCostCoinsView (floor);
		UpdateCoinCountView (floor);
		UpdateCashProgressPercent (floor);
		UpdateAddCashNumber (floor);
	}

	private void UpdateGrade (int floor)
	{
		messenger.Post ("msg.corridors.level.ui", new IntAndInt (floor, corridorModel.Grade (floor)));
	}

	private void UpdateCostCoinsView (int floor)
	{
		messenger.Post ("msg.corridors.upgrade.cost.ui", new IntAndBigDecimal (floor, corridorModel.UpgrageNeedCoin (floor)));
	}

	private void UpdateYieldSpeedView (int floor)
	{
		messenger.Post ("msg.corridors.yield.speed.ui", new IntAndBigDecimal (floor, corridorModel.YieldSpeed (floor)));
	}

	private void UpdateCoinCountView (int floor)
	{
		messenger.Post ("msg.corridors.coins.count.ui", new IntAndBigDecimal (floor, corridorModel.CoinsCount (floor)));
	}

	private void UpdateCashProgressPercent (int floor)
	{
		messenger.Post ("msg.corridors.cash.progress.ui", new IntAndFloat (floor, corridorModel.ProgressPercent (floor)));
	}

	private void UpdateAddCashNumber (int floor)
	{
		messenger.Post ("msg.corridors.add.cash.number.ui", new IntAndInt (floor, corridorModel.AddCashNumber (floor)));
	}

	/// <summary>
	/// Same direct save as CorridorModel's periodic one, with null for the timer arguments.
	/// </summary>
	public void SaveModelData() {
		corridorModel.Save(null,null);
	}
}
