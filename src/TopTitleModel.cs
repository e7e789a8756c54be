/*
 * Loads the top bar totals from XML or starts a fresh record, and registers save on the repeating
 * save loop. It exposes the totals as properties that read and write the record directly.
 * AddSumCoins and AddCash add to coins and super cash. Every change stays in memory until save
 * writes the record through XmlOperationUtil.
 */
using System;
using UnityEngine;

public class TopTitleModel
{
    private TopTitleData data;

    public TopTitleModel() {
        data = XmlOperationUtil.GetInstance().LoadXML(typeof(TopTitleData)) as TopTitleData;
        if (data == null) {
            data = new TopTitleData();
        }
        // Save runs every 5 s on the main thread, between the setters' changes.
        ThreadSaveData.loop(save, ThreadSaveData.DURATION_FIVE);
    }
    public BigDecimal IdleCoins {
        get { return data.IdleCoins; }
        set {
            data.IdleCoins = value;
        }
    }

    public BigDecimal Coin {
        get { return data.Coins; }
        set {
            data.Coins = value;
        }
    }

    public long SuperCash {
        get { return data.SuperCash; }
        set {
            data.SuperCash = value;
        }
    }

    public void AddSumCoins(BigDecimal coins) {
        data.Coins = data.Coins + coins;
    }
    public void AddCash(long cash) {
        data.SuperCash += cash;
    }
    public void save(System.Object sender, System.Timers.ElapsedEventArgs e) {
        XmlOperationUtil.GetInstance().WriteXML(data, typeof(TopTitleData));
    }
}
