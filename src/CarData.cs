/*
 * Serializable record of the car's saved state: level, capacity, current load, output rate, next
 * upgrade cost, and the cash step and progress fraction that CarModel recomputes.
 */
using System;

[Serializable]
public class CarData
{
    private BigDecimal carCapacity;
    private BigDecimal carLoadCapacity;
    private int grade;
    private BigDecimal yieldSpeed;
    private BigDecimal upGradeNeedCoins;
    private int addCashNumber;
    private float cashPercent;

    public BigDecimal CarCapacity { get => carCapacity; set => carCapacity = value; }
    public BigDecimal CarLoadCapacity { get => carLoadCapacity; set => carLoadCapacity = value; }
    public int Grade { get => grade; set => grade = value; }
    public BigDecimal YieldSpeed { get => yieldSpeed; set => yieldSpeed = value; }
    public BigDecimal UpGradeNeedCoins { get => upGradeNeedCoins; set => upGradeNeedCoins = value; }
    public int AddCashNumber { get => addCashNumber; set => addCashNumber = value; }
    public float CashPercent { get => cashPercent; set => cashPercent = value; }

    /// <summary>
    /// A fresh record starts at grade 1 with capacity 200 and zero load, yield and cost. CarModel
    /// overwrites capacity, cost and yield when no saved data loads.
    /// </summary>
    public CarData()
    {
        carCapacity = new BigDecimal(200);
        carLoadCapacity = BigDecimal.Zero;
        yieldSpeed = BigDecimal.Zero;
        upGradeNeedCoins = BigDecimal.Zero;
        grade = 1;
    }
}
