/*
 * Holds the car's CarData and applies its level formulas. The constructor loads saved data through
 * XmlOperationUtil, falls back to grade-1 values when nothing loads, sets the cash-step fields,
 * and hands Save to ThreadSaveData.loop for periodic writes. Upgrade raises the grade and
 * recomputes capacity, next cost and yield from the static formulas. LoadCoins and UninstallCoins
 * fill and empty the current load.
 */
using System.Timers;

public class CarModel
{
    private CarData carData;
    public CarData CarData { get => carData; }

    public CarModel()
    {
        //读取数据
        carData = XmlOperationUtil.GetInstance().LoadXML(typeof(CarData)) as CarData;

        if (carData == null)
        {
            carData = new CarData();
            carData.CarCapacity = GetCarCapacity(1);
            // The cost is taken for grade 2 because UpGradeNeedCoins is the price of the next
            // level, as in Upgrade's Grade + 1.
            carData.UpGradeNeedCoins = GetUpgradeCost(2);
            carData.YieldSpeed = getCarEarningsSpeed(1);
        }
        //初始化车厢速度与升级进度条百分比     
        UpdateSpeedCash(false, carData.Grade);

        //每5秒调用一次保存数据
        ThreadSaveData.loop(Save, ThreadSaveData.DURATION_FIVE);
    }

    public void LoadCoins(BigDecimal coins)
    {
        carData.CarLoadCapacity += coins;
    }

    public void UninstallCoins()
    {
        carData.CarLoadCapacity = BigDecimal.Zero;
    }

    public void Upgrade()
    {
        //等级升级
        this.carData.Grade += 1;

        //车子容量升级
        carData.CarCapacity = GetCarCapacity(carData.Grade);

        //升级需要的金币数量升级
        carData.UpGradeNeedCoins = GetUpgradeCost(carData.Grade + 1);

        //升级速度
        carData.YieldSpeed = getCarEarningsSpeed(carData.Grade);
    }


    /// <summary>
    /// 初始化获取升级需要加速的金币数量
    /// </summary>
    /// <param name="isUpgrade">true为 升级 false为初始化</param>
    /// <param name="floor">等级</param>
    public int UpdateSpeedCash(bool isUpgrade, int floor)
    {
        int cash = 0;
        // The band is chosen from carData.Grade, not from floor. Grades above 800 match no band,
        // so they return 0 and leave AddCashNumber and CashPercent unchanged.
        var grade = carData.Grade;

        if (grade <= 10)
        {
            carData.AddCashNumber = 2;
            cash = getNeedAddCash(isUpgrade, grade, 4, 0, 10);
        }
        else if (grade <= 40)
        {
            carData.AddCashNumber = 4;
            cash = getNeedAddCash(isUpgrade, grade, 4, 10, 40);
        }
        else if (grade <= 80)
        {
            carData.AddCashNumber = 4;
            cash = getNeedAddCash(isUpgrade, grade, 10, 40, 80);
        }
        else if (grade <= 150)
        {
            carData.AddCashNumber = 10;
            cash = getNeedAddCash(isUpgrade, grade, 10, 80, 150);
        }
        else if (grade <= 300)
        {
            carData.AddCashNumber = 10;
            cash = getNeedAddCash(isUpgrade, grade, 10, 150, 300);
        }
        else if (grade <= 500)
        {
            carData.AddCashNumber = 10;
            cash = getNeedAddCash(isUpgrade, grade, 20, 300, 500);
        }
        else if (grade <= 800)
        {
            carData.AddCashNumber = 20;
            cash = getNeedAddCash(isUpgrade, grade, 20, 500, 800);
        }
      
       return cash;
    }

  

    private int getNeedAddCash(bool isUpgrade, int floor, int nextCash, int start, int end)
    {
        var grade = carData.Grade;
        var addCash = carData.AddCashNumber;
        // Example: grade 25 in band 10–40 sets CashPercent to 15/30 = 0.5 and returns 0. At grade
        // 10, the end of the first band, CashPercent resets to 0 and AddCashNumber becomes the
        // next band's 4. The old value 2 is returned only when isUpgrade is true.
        if (grade == end)
        {
            carData.AddCashNumber = nextCash;
            carData.CashPercent = 0;
            return isUpgrade ? addCash : 0;
        }
        carData.CashPercent = (float)(grade - start) * 1.0f / (float)(end - start);
        return 0;
    }



    public BigDecimal GetUpgradeCost(int grade)
    {
        // (e^0.18)^grade × 425 equals 425·e^(0.18·grade); grade 2 gives about 609.
        return (BigDecimal)(System.Math.Pow(System.Math.Pow(System.Math.E, 0.18), (double)grade) * 425d);
    }

    public void Save(object sender, ElapsedEventArgs e)
    {
        XmlOperationUtil.GetInstance().WriteXML(carData, typeof(CarData));
    }

    //公式
    public static BigDecimal GetCarCapacity(int grade)
    {
        // Capacity is ten times the yield, for example about 540 at grade 1.
        return getCarEarningsSpeed(grade) * 10;
    }

    //公式
    public static BigDecimal getCarEarningsSpeed(int grade)
    {
        BigDecimal multiplier = 40;
        // Multiplier steps: 40 below grade 20, 100 for grades 20–49, 250 for 50–99. From grade 100
        // it is 40 × 2.5^(grade/200 + 3) with integer division, for example 625 for grades
        // 100–199.
        if (grade >= 20)
        {
            if (grade < 50) { multiplier *= (BigDecimal)2.5; }
            else if (grade < 100) { multiplier = multiplier * (BigDecimal)System.Math.Pow(2.5, 2); }
            else { multiplier = multiplier * (BigDecimal)System.Math.Pow(2.5, (double)(grade / 200 + 3)); }
        }
        // Yield is e^(0.3·grade)·multiplier. Example: grade 1 gives about 54.
        return (BigDecimal)System.Math.Pow(System.Math.Pow(System.Math.E, 0.3), (double)grade) * multiplier;
    }
}
