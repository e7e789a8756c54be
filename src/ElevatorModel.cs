/*
 * Owns the elevator's ElevatorData and the formulas that derive its numbers from the grade:
 * capacity, next upgrade cost, yield speed and the reward-band fields. The constructor loads saved
 * data or builds grade-1 defaults, recomputes the band fields, then passes Save to
 * ThreadSaveData.loop so the data is written back on a repeating schedule. addElevatorCoin and
 * reduceElevatorCoin fill and empty the carried load, and upGrade advances one grade and refreshes
 * the derived values.
 */
using System;
using System.Timers;

public class ElevatorModel
{
    public const float MOVE_ONE_FLOOR_TIME = 3f;
    public const float LOAD_TOTAL_TIME = 2f;
    private ElevatorData elevatorData;
    public ElevatorData ElevatorData
    {
        get { return elevatorData; }
    }

    public ElevatorModel()
    {
        elevatorData = XmlOperationUtil.GetInstance().LoadXML(typeof(ElevatorData)) as ElevatorData;
        // A null result means nothing was loaded. The fallback then fills capacity (about 595.4 at
        // grade 1), the next cost (about 573.3 for grade 2) and the yield from the formulas below.
        if (elevatorData == null)
        {
            elevatorData = new ElevatorData();
            elevatorData.ElevatorCapacity = getLiftCapacity(1);
            elevatorData.UpGradeNeedCoins = UpgradeLift(2);
            elevatorData.YieldSpeed = GetLiftEarningsSpeed(elevatorData.ElevatorCapacity, 1);
        }

        // Band fields are recomputed from Grade here for both loaded and freshly built data.
        // Passing false means no band-end amount is returned.
        UpdateSpeedCash(false, elevatorData.Grade);
        ThreadSaveData.loop(Save, ThreadSaveData.DURATION_FIVE);
    }

    //装钱
    public void addElevatorCoin(BigDecimal coins)
    {
        // Accumulates onto the carried amount; reduceElevatorCoin below empties it in one step.
        elevatorData.ElevatorLoadCapacity += coins;
    }
    //卸钱
    public void reduceElevatorCoin()
    {
        elevatorData.ElevatorLoadCapacity = BigDecimal.Zero;
    }

    public void upGrade(int count)
    {
        // Grade must rise first, because capacity uses the new grade and the cost is priced for
        // the grade after it. YieldSpeed comes last since it reads the capacity just set.
        elevatorData.Grade = elevatorData.Grade + 1;
        elevatorData.ElevatorCapacity = getLiftCapacity(elevatorData.Grade);
        elevatorData.UpGradeNeedCoins = UpgradeLift(elevatorData.Grade + 1);
        elevatorData.YieldSpeed = GetLiftEarningsSpeed(elevatorData.ElevatorCapacity, count);
    }

    public BigDecimal UpgradeLift(int grade)
    {
        // The cost is 400·e^(0.18·grade); for example, grade 2 gives 400·e^0.36 ≈ 573.3.
        return Math.Pow(Math.Pow(Math.E, 0.18), grade) * 400;
    }

    public int UpdateSpeedCash(bool isUpgrade, int floor)
    {
        int needAddCash = 0;
        int grade = elevatorData.Grade;
        // Bands are closed at the top, so grade 10 falls in the first band and grade 11 in the
        // second. Grades above 800 match no band, leave the fields untouched and return 0.
        if (grade <= 10)
        {
            elevatorData.AddCashNumber = 2;
            needAddCash = getNeedAddCash(isUpgrade, grade, 4, 0, 10);
        }
        else if (grade <= 40)
        {
            elevatorData.AddCashNumber = 4;
            needAddCash = getNeedAddCash(isUpgrade, grade, 4, 10, 40);
        }
        else if (grade <= 80)
        {
            elevatorData.AddCashNumber = 4;
            needAddCash = getNeedAddCash(isUpgrade, grade, 10, 40, 80);
        }
        else if (grade <= 150)
        {
            elevatorData.AddCashNumber = 10;
            needAddCash = getNeedAddCash(isUpgrade, grade, 10, 80, 150);
        }
        else if (grade <= 300)
        {
            elevatorData.AddCashNumber = 10;
            needAddCash = getNeedAddCash(isUpgrade, grade, 10, 150, 300);
        }
        else if (grade <= 500)
        {
            elevatorData.AddCashNumber = 10;
            needAddCash = getNeedAddCash(isUpgrade, grade, 20, 300, 500);
        }
        else if (grade <= 800)
        {
            elevatorData.AddCashNumber = 20;
            needAddCash = getNeedAddCash(isUpgrade, grade, 20, 500, 800);
        }

        return needAddCash;
    }

    private int getNeedAddCash(bool isUpgrade, int floor, int nextCash, int start, int end)
    {
        int grade = elevatorData.Grade;
        int needCash = elevatorData.AddCashNumber;
        // At the band end the reward switches to the next band's amount and progress resets.
        if (grade == end)
        {
            elevatorData.AddCashNumber = nextCash;
            elevatorData.CashPercent = 0;
            // needCash holds the amount the caller set before the switch. At grade 10 with
            // isUpgrade, this returns 2 and leaves AddCashNumber at 4.
            return isUpgrade ? needCash : 0;
        }
        // Progress is the fraction of the band covered: grade 25 in the 10–40 band gives
        // (25−10)/30 = 0.5.
        elevatorData.CashPercent = (grade - start) * 1f / (end - start);

        return 0;
    }

    /// <summary>
    /// Base 450·e^(0.28·grade) up to grade 19, then e^0.14 more for each grade above 19. From
    /// grade 10 the base is also multiplied by powers of 2.5 by band.
    /// </summary>
    public BigDecimal getLiftCapacity(int grade)
    {
        // Worked values: grade 1 gives 450·e^0.28 ≈ 595.4, and grade 10 gives 450·e^2.8·2.5 ≈
        // 18,500.
        BigDecimal initialValue = 450;
        double exponent = 0.28;
        double growthBase = Math.Pow(Math.E, exponent);
        int power = grade;
        if (grade >= 20)
        {
            initialValue *= Math.Pow(growthBase, 19);
            exponent = 0.14;
            growthBase = Math.Pow(Math.E, exponent);//1.15f
            power = grade - 19;
        }
        if (grade >= 10)
        {
            if (grade < 20)
            {
                initialValue *= 2.5;
            }
            else if (grade < 40)
            {
                initialValue *= Math.Pow(2.5, 2);
            }
            else if (grade < 80)
            {
                initialValue *= Math.Pow(2.5, 3);
            }
            else if (grade < 120)
            {
                initialValue *= Math.Pow(2.5, 3);
            }
            else
            {
              // grade/200 is integer division, so grades 120–199 get 2.5^4, grades 200–399 get
              // 2.5^5, and so on.
              initialValue *=  Math.Pow(2.5, grade/200 + 4);
            }
        }
        return Math.Pow(growthBase, power) * initialValue;
    }
    public BigDecimal GetLiftEarningsSpeed(BigDecimal capacity, int floor)
    {
        // Divides capacity by a round trip: 2 s of loading plus 3 s per floor, doubled. With one
        // floor that is (2+3)·2 = 10 s, so a grade-1 capacity of about 595.4 yields about 59.5 per
        // second.
        return capacity / ((LOAD_TOTAL_TIME + floor * MOVE_ONE_FLOOR_TIME) * 2);
    }

    public void Save(object sender, ElapsedEventArgs e)
    {
        // Has the timer Elapsed signature so it can be passed to ThreadSaveData.loop, and writes
        // the whole ElevatorData through XmlOperationUtil.
        XmlOperationUtil.GetInstance().WriteXML(elevatorData, typeof(ElevatorData));
    }
}
