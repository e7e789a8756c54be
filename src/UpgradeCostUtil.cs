/*
 * Mine upgrade cost as a BigDecimal; floor 3 with grade 4 costs 7.
 */
using UnityEngine;

public class UpgradeCostUtil
{
    // 计算 1-升级成本 公式：Mining_Floor_x + Mining_Lv_y
    public static BigDecimal UpdateMineCost(int floor,int grade)
    {
        return new BigDecimal(floor + grade);
    }
}
