/*
 * Holds the corridor list, loaded from XML and saved on a repeating ThreadSaveData loop or on
 * demand. Each floor's upgrade cost, yield speed and coins per trip are derived from its grade,
 * its floor number and its discount fraction. CalculateData has to run after any change to grade
 * or discount to refresh those fields. Cash rewards come in grade bands, and a reward is paid when
 * an upgrade reaches a band's last grade. Floor n is stored at index n - 1.
 */
using System;
using System.Collections.Generic;
using System.Timers;

public class CorridorModel
{
	/// <summary>
	/// Used three ways: as the trip length in seconds for coins per trip, as the base cost of floor
	/// 1, and as the first band limit for cash rewards.
	/// </summary>
	public const int MINE_TIME = 10;
    /// <summary>
    /// 炸弹成本系数B，简称：成本系数
    /// 按照影响总结规则，B的数值从0.01开始
    /// </summary>
    private static float MINE_COST_B = 0.15f;

    /// <summary>
    /// 矿工修炼成本增加基数，简称基数，=EXP(B)
    /// EXP：自然对数函数
    /// </summary>
    private static BigDecimal MINE_COST_RADIX = (BigDecimal)Math.Pow(Math.E, MINE_COST_B);
    /// <summary>
    /// 等级上升后工人速度增加的基数，简称：“速度基数“  
    /// 速度=EXP(C)*前1级速度 C的数据规则：允许逐步扩大至0.09
    /// </summary>
    private static BigDecimal MINE_EARNINGS_RADIX = (BigDecimal)Math.Pow(Math.E, 0.09);


	private List<CorridorData> datas;
	/// <summary>
	/// The last floor number handed out; it equals the count after loading, so ++curFloor gives the
	/// next floor.
	/// </summary>
	private int curFloor;

	public CorridorModel ()
	{
		InitData ();
	}

	public void ChangeManager (int floor, bool haveManager)
	{
		int index = floor - 1;
		// Out-of-range floors are ignored here, while the other per-floor methods index directly.
		if (index >= 0 && index < datas.Count) {
			datas [index].HaveManager = haveManager;
		}
	}

	public CorridorData AddCorridor ()
	{
		datas?.Add(new CorridorData (++curFloor));
        // With isUpgrade false this sets the band's cash number and progress without paying
        // anything.
        UpdateSpeedCash(false, curFloor);
		return CalculateData (curFloor);
	}

	public void AddCoins (int floor)
	{
		int index = floor - 1;
		datas[index].CoinCount += datas [index].OnceAddCoins;
	}

	public int Upgrade (int floor)
	{
		int index = floor - 1;
		datas [index].Grade++;
		CalculateData (floor);
		// Returns 0 unless the new grade ends a reward band.
		return UpdateSpeedCash (true, floor);
	}

	public void Discount (int floor, float discount)
	{
		int index = floor - 1;
		// The fraction taken off the cost; 0.2 makes CalculateData charge 0.8 times the base.
		datas [index].ReducePercent = discount;
		CalculateData (floor);
	}

	public void SubtractCoins (int floor, BigDecimal coins)
	{
		datas [floor - 1].CoinCount -= coins;
		// Clamped so that removing more than is stored leaves 0 instead of a negative count.
		if (datas [floor - 1].CoinCount < 0) {
			datas [floor - 1].CoinCount = 0;
		}
	}

	private CorridorData CalculateData (int floor)
	{
		int index = floor - 1;
		datas [index].CostUpdateCoins = CalculateUpgradeCost (floor, datas [index].Grade) * (1 - datas [index].ReducePercent);
		datas [index].YieldSpeed = CalculateYieldSpeed (floor, datas [index].Grade);
		datas [index].OnceAddCoins = CalculateYieldOnce (floor, datas [index].Grade);
		return datas [index];
	}

	public int CorridorCount {
		get {
			if (datas != null) {
				return datas.Count;
			}
			return 0;
		}
	}

	private void InitData ()
	{
		datas = XmlOperationUtil.GetInstance().LoadXML (typeof(List<CorridorData>)) as List<CorridorData>;
		// No saved file starts an empty list with no floors.
		if (datas == null) {
			curFloor = 0;
			datas = new List<CorridorData> ();
		} else {
			curFloor = datas.Count;
		}
	    // Save has a timer-handler signature so that it can be passed as the loop's callback.
	    ThreadSaveData.loop(Save, ThreadSaveData.DURATION_FIVE);
	}

	public void Save(object sender, ElapsedEventArgs e) {
        XmlOperationUtil.GetInstance().WriteXML(datas, typeof(List<CorridorData>));
	}

	public BigDecimal UpgrageNeedCoin (int floor)
	{
		return datas [floor - 1].CostUpdateCoins;
	}


	public bool HaveManager (int floor)
	{
		return datas [floor - 1].HaveManager;
	}

	public BigDecimal YieldSpeed (int floor)
	{
		return datas [floor - 1].YieldSpeed;
	}

	public BigDecimal CoinsCount (int floor)
	{
		return datas [floor - 1].CoinCount;
	}

	public int Grade (int floor)
	{
		return datas [floor - 1].Grade;
	}

	public float ProgressPercent (int floor)
	{
		return datas [floor - 1].CashPercent;
	}

	public int AddCashNumber (int floor)
	{
		return datas [floor - 1].AddCashNumber;
	}

	/// <summary>
	/// The cost is e^0.15 raised to the grade, times a per-floor base. For floor 1 at grade 0 it is
	/// 10; at grade 10 it is about 4.48 × 10 ≈ 44.8.
	/// </summary>
	private BigDecimal CalculateUpgradeCost (int floor, int grade)
	{
		/*
		 * 升级公式： 基数 ^ 当前等级数 * 常数打击初始成本
		 */

        //常M
        BigDecimal M = MINE_TIME;
        // The base M is 10 for floor 1, 8000 for floor 2 and 240000 for floor 3. Each floor above
        // that multiplies it by 20, so floor 4 uses 4,800,000.
        if (floor == 2) {
		 	M = 8000;
		}else if (floor == 3) {
			M = 240000;
		}else if(floor > 3) {
			M = 240000*BigDecimal.Pow(20, floor-3);
		}
        return BigDecimal.Pow(MINE_COST_RADIX, grade) * M;
	}

	private BigDecimal CalculateYieldSpeed (int floor, int grade)
	{
        // The start speed is 3.2 for floor 1, 160 for floor 2, and 160 × 10^(n−2) beyond that, so
        // floor 3 starts at 1600. It grows by e^0.09 per grade.
        BigDecimal startSpeed = 3.2;
        //每次升级的数值增加变化
        float C = 0.09f;
        BigDecimal P = MINE_EARNINGS_RADIX;
        if (floor == 2) {
            startSpeed = 160f;
        } else if (floor > 2) {
            startSpeed = 160f * BigDecimal.Pow(10,floor-2);
		}

        // Above grade 25 the speed goes on from grade 25's, growing by e^0.08 a grade.
        if (grade > 25)
        {
            C = 0.08f;
            // Grade 30 on floor 1 gives 3.2 × e^(0.09·25) × e^(0.08·5) = 3.2 × e^2.65.
            startSpeed = startSpeed * BigDecimal.Pow(P, 25);
			P = Math.Pow(Math.E,C);
            grade -= 25;
		}
			return BigDecimal.Pow(P, grade) * startSpeed;
	}

    /// <summary>
    /// Coins per trip are the speed times 10 s, so floor 1 at grade 0 yields 32.
    /// </summary>
    private BigDecimal CalculateYieldOnce(int floor, int grade) {
		//玩家给十秒时间的收益 - 玩家每次给十秒收益的公式
		return CalculateYieldSpeed(floor, grade) * MINE_TIME;
    }

    /// <summary>
    /// The bands by grade are 0–10, 11–40, 41–80, 81–150, 151–300, 301–500 and 501–800, each with
    /// its own cash number. Above 800 it returns 0 and leaves the number and the progress
    /// untouched. The band's number is set before the end check, so the reward paid is that band's
    /// number; the next band's number is shown afterward.
    /// </summary>
    private int UpdateSpeedCash(bool isUpgrade, int floor)
    {
        int cash = 0;
        int grade = datas[floor - 1].Grade;

        if (grade <= MINE_TIME)
        {
            datas[floor - 1].AddCashNumber = 2;
            cash = getNeedAddCash(isUpgrade, floor, 4, 0, MINE_TIME);
            
        }
        else if (grade <= 40)
        {
            datas[floor - 1].AddCashNumber = 4;
            cash = getNeedAddCash(isUpgrade, floor, 4, MINE_TIME, 40);
        }
        else if (grade <= 80)
        {
            datas[floor - 1].AddCashNumber = 4;
            cash = getNeedAddCash(isUpgrade, floor, MINE_TIME, 40, 80);
        }
        else if (grade <= 150)
        {
            datas[floor - 1].AddCashNumber = MINE_TIME;
            cash = getNeedAddCash(isUpgrade, floor, MINE_TIME, 80, 150);
        
        }
        else if (grade <= 300)
        {
            datas[floor - 1].AddCashNumber = MINE_TIME;
            cash = getNeedAddCash(isUpgrade, floor, MINE_TIME, 150, 300);

        }
        else if (grade <= 500)
        {
            datas[floor - 1].AddCashNumber = MINE_TIME;
            cash = getNeedAddCash(isUpgrade, floor, 20, 300, 500);

        }
        else if (grade <= 800)
        {
            datas[floor - 1].AddCashNumber = 20;
            cash = getNeedAddCash(isUpgrade, floor, 20, 500, 800);
        }

        return cash;
    }

    /// <summary>
    /// For grade 25 in the 10–40 band, the progress is 15/30 = 0.5. On an upgrade that reaches the
    /// band's end, it pays the band's number, shows the next number and resets progress to 0. A
    /// non-upgrade call at the end grade falls through and sets progress to 1.
    /// </summary>
    private int getNeedAddCash(bool isUpgrade, int floor, int nextCash, int start, int end)
    {
        int grade = datas[floor - 1].Grade;
        int addCash = datas[floor - 1].AddCashNumber;
        if (grade == end)
        {
            datas[floor - 1].AddCashNumber = nextCash;
            datas[floor - 1].CashPercent = 0;
            if (isUpgrade) {
                return addCash;
            }        
        } 
        datas[floor - 1].CashPercent = ((grade - start)*1.0f) / (end - start);
        return 0;
    }


	/// <summary>
	/// Returns the live list itself behind a read-only type, so callers see later additions.
	/// </summary>
	public IReadOnlyList<CorridorData> Alldatas ()
	{
		return datas;
	}
}
