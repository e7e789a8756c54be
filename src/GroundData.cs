/*
 * Serializable store of the coins waiting in the ground warehouse, starting at 0.
 */
using UnityEngine;
using System;

[Serializable]
public class GroundData{
    private BigDecimal groundWarehourse;

    public BigDecimal GroundWarehourse {
        get { return groundWarehourse; }
        set { groundWarehourse = value; }
    }

    public GroundData() {
        groundWarehourse = 0;
    }

}
