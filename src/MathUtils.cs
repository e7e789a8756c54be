/*
 * Guards float math: IsValidFloat rejects infinity and NaN, logging a warning only when debug is
 * set.
 */
using UnityEngine;
using BFF;

public class MathUtils{

    /// <summary>
    /// 检测是否是合法浮点值（如果不是合法浮点值，可能导致后续计算过程溢出）
    /// </summary>
    /// <param name="f"></param>
    /// <param name="debug">是否打印</param>
    /// <returns></returns>
    public static bool IsValidFloat(float f,bool debug = false)
    {
        // Finite values of any size, including float.MaxValue, still pass.
        if (float.IsInfinity(f) || float.IsNaN(f)){
            if (debug){
                BFFLog.Warn("invalid float value");
            }
            return false;
        }
        return true;
    }

}
