using BFF;
using System;
using UnityEngine;

/// <summary>
/// Loads the warehouse balance, falling back to zero when nothing is saved, and saves it every 5 s.
/// </summary>
public class GroundModel{
    private GroundData groundData;
    public GroundData GroundData {
        get { return groundData; }
    }
    public GroundModel() {
        groundData = XmlOperationUtil.GetInstance().LoadXML(typeof(GroundData)) as GroundData;
        if (groundData == null) {
            groundData = new GroundData();
        }
        // Save runs every 5000 ms on Unity's main thread, paced by a timer.
        ThreadSaveData.loop(Save, 5000);
    }

    public void addCoin(BigDecimal bigDecimal) {
        groundData.GroundWarehourse = groundData.GroundWarehourse + bigDecimal;
    }
    /// <summary>
    /// 减少梯仓内金币
    /// </summary>
    /// <param name="bigDecimal"></param>
    public void reduceGroundWarehourseCoin(BigDecimal bigDecimal) {
        groundData.GroundWarehourse = groundData.GroundWarehourse - bigDecimal;
    }

    public void Save(System.Object obj, System.Timers.ElapsedEventArgs a) {
        XmlOperationUtil.GetInstance().WriteXML(groundData, typeof(GroundData));
    }
}
