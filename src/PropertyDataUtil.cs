/*
 * Mining yield formulas returning BigDecimal, built from a floor level and a miner grade.
 */
using UnityEngine;

public class PropertyDataUtil
{
    public const int MINING_TIME = 10; // 矿机挖矿速度持续时间

    // 计算挖矿速度 公式：矿场层级+矿机等级
    public static BigDecimal getMineYieldSpeed(int floor, int grade)
    {
        return new BigDecimal(floor + grade);
    }

    // 计算一次性产矿变量 公式：矿机挖矿速度*挖矿持续时间
    public static BigDecimal getMineYieldOnce(int floor, int grade)
    {
        // Floor 2 and grade 3 give speed 5, so one burst yields 5 * 10 = 50.
        return getMineYieldSpeed(floor,grade) * MINING_TIME;
    }

    // 矿井金币收益速度（每秒）
    public static BigDecimal MINE_EARNINGS_A = new BigDecimal(3.20);



}
