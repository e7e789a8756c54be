/*
 * Loads the ground warehouse record from XML, or starts a new one at zero when nothing loads, and
 * registers Save on the repeating save loop. addCoin and reduceGroundWarehourseCoin change the
 * total only in memory. The file changes when Save writes the whole record.
 */
using BFF;
using System;
using UnityEngine;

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
        ThreadSaveData.loop(Save, ThreadSaveData.DURATION_FIVE);
    }

    public void addCoin(BigDecimal coins) {
        groundData.GroundWarehourse = groundData.GroundWarehourse + coins;
    }
    /// <summary>
    /// 减少梯仓内金币
    /// </summary>
    /// <param name="coins"></param>
    public void reduceGroundWarehourseCoin(BigDecimal coins) {
        groundData.GroundWarehourse = groundData.GroundWarehourse - coins;
    }

    /// <summary>
    /// Matches a System.Timers elapsed handler; both arguments are ignored.
    /// </summary>
    public void Save(System.Object sender, System.Timers.ElapsedEventArgs e) {
        XmlOperationUtil.GetInstance().WriteXML(groundData, typeof(GroundData));
    }
}
