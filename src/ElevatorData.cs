/*
 * Serializable state record for the elevator: position and speed as floats, coin amounts
 * (capacity, carried load, yield speed, upgrade cost) as BigDecimal, the upgrade grade, a manager
 * flag, and the reward-band fields AddCashNumber and CashPercent. Every property is a plain
 * get/set over its private field with no validation. Any range rule is therefore kept by
 * ElevatorModel, which loads this object from XML, recomputes its fields on upgrade and writes it
 * back.
 */
using System;

[Serializable]
public class ElevatorData
{
    private float elecatorLocation;
    private float elecatorSpeed;
    private BigDecimal elevatorCapacity;
    private BigDecimal elevatorLoadCapacity;
    private int grade;
    private BigDecimal yieldSpeed; 
    private BigDecimal upGradeNeedCoins;
    private bool isHaveManager;
    private int addCashNumber;
    private float cashPercent;

    /// <summary>
    /// These defaults apply only when a new instance is built: capacity 200, zero load, yield and
    /// upgrade cost, and grade 1. The other fields keep their type defaults of 0 and false.
    /// ElevatorModel replaces capacity, cost and yield right after it constructs a fresh one.
    /// </summary>
    public ElevatorData()
    {
        elevatorCapacity = new BigDecimal(200);
        elevatorLoadCapacity = BigDecimal.Zero;
        yieldSpeed = BigDecimal.Zero;
        upGradeNeedCoins = BigDecimal.Zero;
        grade = 1;
    }

    public float ElecatorLocation
    {
        get
        {
            return elecatorLocation;
        }

        set
        {
            elecatorLocation = value;
        }
    }

    public float ElecatorSpeed
    {
        get
        {
            return elecatorSpeed;
        }

        set
        {
            elecatorSpeed = value;
        }
    }

    public BigDecimal ElevatorCapacity
    {
        get
        {
            return elevatorCapacity;
        }

        set
        {
            elevatorCapacity = value;
        }
    }

    public BigDecimal ElevatorLoadCapacity
    {
        get
        {
            return elevatorLoadCapacity;
        }

        set
        {
            elevatorLoadCapacity = value;
        }
    }

    public int Grade
    {
        get
        {
            return grade;
        }

        set
        {
            grade = value;
        }
    }

    public BigDecimal YieldSpeed
    {
        get
        {
            return yieldSpeed;
        }

        set
        {
            yieldSpeed = value;
        }
    }

    public BigDecimal UpGradeNeedCoins
    {
        get
        {
            return upGradeNeedCoins;
        }

        set
        {
            upGradeNeedCoins = value;
        }
    }

    public bool IsHaveManager
    {
        get
        {
            return isHaveManager;
        }

        set
        {
            isHaveManager = value;
        }
    }

    public int AddCashNumber
    {
        get
        {
            return addCashNumber;
        }

        set
        {
            addCashNumber = value;
        }
    }

    public float CashPercent
    {
        get
        {
            return cashPercent;
        }

        set
        {
            cashPercent = value;
        }
    }
}
