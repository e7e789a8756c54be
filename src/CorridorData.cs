/*
 * Serializable per-floor corridor state: floor number and level, coin stock, yield, upgrade cost
 * and amount per collection as BigDecimal, a manager flag, and the discount, speed and
 * cash-progress modifiers, each exposed through a plain get/set property.
 */
using UnityEngine;

[System.Serializable]
public class CorridorData
{
    private int floor;
    private bool haveManager;
    private BigDecimal coinCount;
    private int grade;
    private BigDecimal yieldSpeed;
    private BigDecimal costUpdateCoins;
    private BigDecimal onceAddCoins;
    private float reduceCostPrecent;
    private float velocity;
    private float cashPercent;
    private int addCashNumber;
    /// <summary>
    /// Starts a floor at level 1 with zero coins and no manager, and sets the modifiers to neutral
    /// values: velocity and cash percent 1.0, discount 0. onceAddCoins is not set here.
    /// </summary>
    public CorridorData(int floor)
    {
        this.floor = floor;
        coinCount = BigDecimal.Zero;
        grade = 1;
        yieldSpeed = BigDecimal.Zero;
        costUpdateCoins = BigDecimal.Zero;
        haveManager = false;
        reduceCostPrecent = 0.0f;
        velocity = 1.0f;
        cashPercent = 1.0f;
        addCashNumber = 0;
    }

    /// <summary>
    /// Unlike the floor constructor, this one leaves haveManager, the float modifiers and
    /// addCashNumber at their type defaults, so velocity and cashPercent start at 0 rather than
    /// 1.0.
    /// </summary>
    public CorridorData()
    {
        floor = 1;
        coinCount = BigDecimal.Zero;
        grade = 1;
        yieldSpeed = BigDecimal.Zero;
        costUpdateCoins = BigDecimal.Zero;
    }

    public int Floor { get => floor; set => floor = value; }
    public BigDecimal CoinCount { get => coinCount; set => coinCount = value; }
    public int Grade { get => grade; set => grade = value; }
    public BigDecimal YieldSpeed { get => yieldSpeed; set => yieldSpeed = value; }
    public BigDecimal CostUpdateCoins { get => costUpdateCoins; set => costUpdateCoins = value; }
    public BigDecimal OnceAddCoins { get => onceAddCoins; set => onceAddCoins = value; }
    public bool HaveManager { get => haveManager; set => haveManager = value; }
    public float ReducePercent { get => reduceCostPrecent; set => reduceCostPrecent = value; }
    public float Velocity { get => velocity; set => velocity = value; }
    public float CashPercent { get => cashPercent; set => cashPercent = value; }
    public int AddCashNumber { get => addCashNumber; set => addCashNumber = value; }
}
