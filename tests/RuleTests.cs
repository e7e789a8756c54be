// Rule tests: the game's number, cost and time rules and its saved values, with no engine frames.
using System.Collections.Generic;
using System.IO;
using BFF;
using Xunit;

/// <summary>Pure rules: no files, no static state.</summary>
public class RuleTests
{
    /// <summary>
    /// Uses the implicit double-to-BigDecimal conversion, so expected values read as plain numbers.
    /// </summary>
    static BigDecimal D(double v) => v;

    [Fact]
    public void BigDecimal_SumsAreExact_ProductsAndQuotientsCutTowardZeroAt8Places()
    {
        // The value is a whole number of hundred-millionths, so sums of decimals come out exact.
        Assert.Equal(D(0.3), D(0.1) + D(0.2));
        Assert.Equal(D(2.25), D(1.5) * D(1.5));
        // 10/3 is kept as 333333333 hundred-millionths, that is 3.33333333.
        Assert.Equal(333333333, (int)(D(10) / 3)._bigIntValue);
        // Negative quotients are cut toward zero as well.
        Assert.Equal(-333333333, (int)(D(-10) / 3)._bigIntValue);
        // 2/3 is cut to 0.66666666, and times 3 gives 1.99999998.
        Assert.Equal(D(1.99999998), D(2) / 3 * 3);
        // Half of the smallest unit is cut to zero, whatever the sign.
        Assert.Equal(BigDecimal.Zero, D(0.00000001) * D(0.5));
        Assert.Equal(BigDecimal.Zero, D(-0.00000001) * D(0.5));
    }

    [Fact]
    public void BigDecimal_DivisionByZero_Throws()
    {
        // Dividing by zero raises DivideByZeroException.
        Assert.Throws<System.DivideByZeroException>(() => D(1) / BigDecimal.Zero);
        // 1e-9 is cut to 0 on the way in, so it divides by zero too.
        Assert.Throws<System.DivideByZeroException>(() => D(1) / D(0.000000001));
    }

    [Theory]
    [InlineData(12.5, "12.5")]
    [InlineData(3, "3")]
    [InlineData(0.05, "0.05")]
    [InlineData(2.345, "2.35")]
    [InlineData(-2.345, "-2.35")]
    [InlineData(1.999, "2")]
    [InlineData(-0.004, "0")]
    [InlineData(1e20, "100000000000000000000")]
    public void BigDecimal_ToString_RoundsHalfAwayToTwoPlaces_DropsTrailingZeros(double value, string text)
    {
        // 2.345 gives 2.35 and -2.345 gives -2.35. -0.004 gives "0" with no minus sign, and 1e20
        // is written out in full.
        Assert.Equal(text, D(value).ToString());
    }

    [Fact]
    public void BigDecimal_ConvertsFromIntLongFloatDoubleAndBackToFloat()
    {
        // The float goes through its shortest text, 0.7, rather than its exact binary value.
        Assert.Equal(D(0.7), (BigDecimal)(1 - 0.3f)); // through the shortest string, not 0.69999998
        Assert.Equal(D(-1.23456789), (BigDecimal)(-1.234567891)); // cut toward zero
        // Exponent notation is read correctly.
        Assert.Equal(D(0.000015), (BigDecimal)1.5E-05);
        Assert.Equal(D(1e30), BigDecimal.Pow(10, 30));
        Assert.Equal(D(5000000000d), (BigDecimal)5000000000L);
        Assert.Equal(12.5f, (float)D(12.5));
        // NaN and infinity have no decimal value and raise OverflowException.
        Assert.Throws<System.OverflowException>(() => (BigDecimal)double.NaN);
        Assert.Throws<System.OverflowException>(() => (BigDecimal)float.PositiveInfinity);
    }

    [Fact]
    public void BigDecimal_ComparesWithIntAndFloat()
    {
        BigDecimal x = 2.5;
        Assert.True(x > 2 && x < 3 && x >= 2.5f && x <= 2.5f && x == 2.5f && x != 2);
        Assert.True(D(-0.5) < 0 && !(D(-0.5) >= 0));
        // The smallest unit still compares above zero.
        Assert.True(D(0.00000001) > 0);
    }

    [Fact]
    public void BigDecimal_RawValueIsZeroExactlyWhenTheValueIsZero()
    {
        Assert.True(default(BigDecimal)._bigIntValue == 0);
        Assert.True((D(7.25) - D(7.25))._bigIntValue == 0);
        // 9e-9 is below the smallest unit and becomes a raw 0.
        Assert.True(D(0.000000009)._bigIntValue == 0);
        Assert.True(D(0.00000001)._bigIntValue == 1);
        Assert.True(D(-0.00000001)._bigIntValue != 0);
    }

    [Fact]
    public void BigDecimal_Pow_IsExactThenCutOnce_AndNeedsExponentAtLeastZero()
    {
        Assert.Equal(D(400), BigDecimal.Pow(20, 2));
        Assert.Equal(D(3.375), BigDecimal.Pow(1.5, 3));
        Assert.Equal(D(1), BigDecimal.Pow(7, 0));
        // The exact product is cut only once; cutting after each multiply would give one unit
        // less.
        Assert.Equal(D(1.82211878), BigDecimal.Pow(1.16183424, 4)); // cut at each step: 1.82211877
        Assert.Throws<System.ArgumentOutOfRangeException>(() => BigDecimal.Pow(2, -1));
    }

    [Fact]
    public void BigDecimal_GetWholePart_CutsTowardZero()
    {
        Assert.Equal(D(2), D(2.7).GetWholePart());
        Assert.Equal(D(-2), D(-2.7).GetWholePart());
    }

    /// <summary>
    /// Negative seconds show as zero, and hours keep counting past 24.
    /// </summary>
    [Theory]
    [InlineData(-5, "0秒")]
    [InlineData(0, "0秒")]
    [InlineData(59, "59秒")]
    [InlineData(60, "1分0秒")]
    [InlineData(3600, "1小时0分0秒")]
    [InlineData(3725, "1小时2分5秒")]
    [InlineData(90061, "25小时1分1秒")]
    [InlineData(86400, "24小时0分0秒")]
    public void TimeUtils_GetTime_ShowsHoursMinutesSeconds(int seconds, string text)
    {
        Assert.Equal(text, TimeUtils.getTime(seconds));
    }

    [Theory]
    [InlineData(0, 1, 10)]
    [InlineData(1, 2, 1000)]
    [InlineData(2, 3, 30000)]
    [InlineData(3, 4, 600000)]
    [InlineData(4, 5, 12000000)]
    public void CorridorBottom_PricesTheNextFloor_20TimesPerFloorFrom4(int curFloor, int floor, long coins)
    {
        // The model is built from the current floor count and prices the next floor. From floor 4
        // on, each floor costs 20 times the one before: 600000 × 20 = 12000000.
        var bottom = new CorridorBottomModel(curFloor);
        Assert.Equal(floor, bottom.Floor);
        Assert.Equal(new BigDecimal(coins), bottom.CostCoin);
        // The cash price is 10 for every floor shown.
        Assert.Equal(10, bottom.CostCash);
    }

    [Fact]
    public void ManagersPool_FirstHireIsFree_ThenEachCosts4TimesTheLast()
    {
        var pool = new BaseManagersPool();
        pool.InitPool(new List<ManagerData>());
        var costs = new List<BigDecimal> { pool.EmployManagerCost() };
        for (int i = 0; i < 3; i++)
        {
            pool.AddManager(1);
            costs.Add(pool.EmployManagerCost());
        }
        // The first hire is free, and then each costs four times the last: 100, 400, 1600.
        Assert.Equal(new BigDecimal[] { 0, 100, 400, 1600 }, costs);

        // Loaded managers count as hires.
        var loaded = new BaseManagersPool();
        loaded.InitPool(new List<ManagerData> { new ManagerData(), new ManagerData(), new ManagerData() });
        // Three loaded managers price the next hire like three hires did.
        Assert.Equal(D(1600), loaded.EmployManagerCost());
    }
}

/// <summary>Rules that read or write GAME_DATA_DIR or static state: each test gets a fresh folder.</summary>
[Collection("Game")]
public class SavedRuleTests : System.IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test has its own folder.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "ruletests-" + System.Guid.NewGuid().ToString("N"));

    public SavedRuleTests()
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        // Static game state is reset so nothing carries over from an earlier test.
        UnityEngine.Engine.Reset();
    }

    public void Dispose()
    {
        // The folder is deleted with its contents, and only if the test created it.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    static BigDecimal D(double v) => v;

    [Fact]
    public void Elevator_EarningsSpeedIsCapacityPerRoundTrip_AndLiftCostIs400TimesExp018Grade()
    {
        var elevator = new ElevatorModel();
        // Capacity 200 at grade 1 takes (2 + 3) × 2 = 10 s per round trip, giving 20.
        Assert.Equal(D(20), elevator.GetLiftEarningsSpeed(200, 1)); // 200 / ((2+3)*2)
        Assert.Equal(D(9.09090909), elevator.GetLiftEarningsSpeed(200, 3)); // 200 / 22, cut
        // 400 × e^(0.18 × 2) ≈ 573.33.
        Assert.Equal("573.33", elevator.UpgradeLift(2).ToString());
    }

    [Fact]
    public void IdleIncome_IsTheSlowestOfCarElevatorAndCorridorsOverTen()
    {
        var messenger = new Messenger();
        BigDecimal shown = -1;
        messenger.Subscribe<BigDecimal>("msg.top.idleincome.view.update", v => shown = v);
        var top = new TopTitileGameModel(messenger);
        // A new model publishes 0 at once.
        Assert.Equal(BigDecimal.Zero, shown);

        top.CaculateCarIndleIncome(50);
        top.CaculateElevatorIndleIncome(30);
        top.CaculateCorridorIndleIncome(40);
        // The slowest of 50, 30 and 40 is 30, and 30 / 10 = 3.
        Assert.Equal(D(3), shown);
        top.CaculateCarIndleIncome(25);
        // The car becomes the slowest at 25, giving 2.5.
        Assert.Equal(D(2.5), shown);
        top.CaculateCorridorIndleIncome(0.7);
        // The corridors at 0.7 give 0.07.
        Assert.Equal(D(0.07), shown);
    }

    [Fact]
    public void Corridor_CostIsFloorBaseTimesExp015PowGrade_LessTheDiscount()
    {
        var corridors = new CorridorModel();
        for (int i = 0; i < 5; i++) corridors.AddCorridor();
        // e^0.15 is held as 1.16183424; bases 10, 8000, 240000, then 20 times per floor.
        Assert.Equal(D(11.6183424), corridors.UpgrageNeedCoin(1));
        Assert.Equal(D(9294.67392), corridors.UpgrageNeedCoin(2));
        Assert.Equal(D(278840.2176), corridors.UpgrageNeedCoin(3));
        // Floor 5 is 240000 × 20 × 20 = 96000000 times the same factor.
        Assert.Equal(D(96000000) * D(1.16183424), corridors.UpgrageNeedCoin(5));

        corridors.Upgrade(1);
        Assert.Equal(D(13.498588), corridors.UpgrageNeedCoin(1)); // 10 * 1.34985880
        corridors.Discount(1, 0.25f);
        // A 0.25 discount leaves 0.75 of the price.
        Assert.Equal(D(13.498588) * D(0.75), corridors.UpgrageNeedCoin(1));
    }

    [Fact]
    public void Car_NewGameValuesAndCostStayOneGradeAhead()
    {
        var car = new CarModel();
        Assert.Equal(1, car.CarData.Grade);
        Assert.Equal("53.99", car.CarData.YieldSpeed.ToString()); // 40·e^0.3
        Assert.Equal(car.CarData.YieldSpeed * 10, car.CarData.CarCapacity);
        Assert.Equal("609.17", car.CarData.UpGradeNeedCoins.ToString()); // 425·e^0.36

        car.Upgrade();
        Assert.Equal("72.88", car.CarData.YieldSpeed.ToString()); // 40·e^0.6
        // The stored price is always the cost for the next grade, here grade 3.
        Assert.Equal(car.GetUpgradeCost(3), car.CarData.UpGradeNeedCoins);
        Assert.Equal("729.3", car.CarData.UpGradeNeedCoins.ToString());
        // Grade 20 multiplies the base 40 by 2.5: 100·e^6.
        Assert.Equal("40342.88", CarModel.getCarEarningsSpeed(20).ToString());
    }

    [Fact]
    public void EveryUpgrade_RaisesTheCorridorSpeedAndTheElevatorCapacity()
    {
        var corridors = new CorridorModel();
        corridors.AddCorridor();
        var elevator = new ElevatorModel();
        // Every grade from 2 to 60 must raise the corridor speed and the elevator capacity.
        for (int grade = 2; grade <= 60; grade++)
        {
            var speed = corridors.YieldSpeed(1);
            corridors.Upgrade(1);
            Assert.True(corridors.YieldSpeed(1) > speed, "corridor grade " + grade);
            Assert.True(elevator.getLiftCapacity(grade) > elevator.getLiftCapacity(grade - 1), "elevator grade " + grade);
        }
    }

    [Fact]
    public void PlayerPrefsUtil_GetBoolAndGetDouble_FallBackWhenMissingOrMalformed()
    {
        // A missing key falls back to 0 for doubles and false for bools.
        Assert.Equal(0, PlayerPrefsUtil.GetDouble("missing"));
        PlayerPrefsUtil.SetDouble("double", 2.5);
        Assert.Equal(2.5, PlayerPrefsUtil.GetDouble("double"));
        Assert.False(PlayerPrefsUtil.GetBool("missing"));
        PlayerPrefsUtil.SetString("bad", "yes");
        // Text that is not a boolean reads as false.
        Assert.False(PlayerPrefsUtil.GetBool("bad"));
        PlayerPrefsUtil.SetBool("good", true);
        Assert.True(PlayerPrefsUtil.GetBool("good"));
    }

    [Fact]
    public void XmlOperationUtil_WritesAndReadsBackACorridorList()
    {
        var xml = XmlOperationUtil.GetInstance();
        var type = typeof(List<CorridorData>);
        // Before anything is written there is no file, and the load returns null.
        Assert.Null(xml.LoadXML(type));

        var second = new CorridorData(2) { Grade = 7, HaveManager = true, CoinCount = 12.5, CostUpdateCoins = D(1e30), ReducePercent = 0.3f, CashPercent = 0.5f, AddCashNumber = 4 };
        xml.WriteXML(new List<CorridorData> { new CorridorData(1), second }, type);
        // The file name is "UnityProjectData" followed by the type's name, inside the save folder.
        Assert.True(File.Exists(Path.Combine(dir, "UnityProjectData" + type)));

        var back = Assert.IsType<List<CorridorData>>(xml.LoadXML(type));
        Assert.Equal(new[] { 1, 2 }, back.ConvertAll(c => c.Floor));
        var b = back[1];
        // Every field survives the round trip, including a BigDecimal as large as 1e30.
        Assert.Equal((7, true, D(12.5), D(1e30), 0.3f, 0.5f, 4),
            (b.Grade, b.HaveManager, b.CoinCount, b.CostUpdateCoins, b.ReducePercent, b.CashPercent, b.AddCashNumber));
    }
}
