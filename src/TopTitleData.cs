/*
 * Serializable totals for the top bar: idle coins, coins and super cash. A new record starts at 10
 * coins and zero of the others, and public properties wrap the private fields.
 */
using UnityEngine;

using System;
using System.Numerics;

[Serializable]
public class TopTitleData
{
    private BigDecimal idleCoins;
    private BigDecimal coins;
    private long superCash;
    
    public TopTitleData() {
        idleCoins = 0;
        coins = 10;
        superCash = 0;
    }

    public BigDecimal IdleCoins {
        get { return idleCoins; }
        set { idleCoins = value; }
    }

    public BigDecimal Coins {
        get { return coins; }
        set { coins = value; }
    }

    public long SuperCash {
        get { return superCash; }
        set { superCash = value; }
    }
}
