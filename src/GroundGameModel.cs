/*
 * Keeps the ground store where the elevator unloads and the car loads, and posts the stored amount
 * after every change. Its single callback lets GameModel retry a waiting car collection when coins
 * land on an empty store.
 */
using System.Numerics;
using Assets.Schemes.Menu.Scripts.Mvc.Model;
using BFF;
using UnityEngine;
using Newtonsoft.Json;


public class GroundGameModel
{
    public delegate void SendCollectCoinsCar();

    GroundModel groundModel;
    Messenger messenger;

    SendCollectCoinsCar sendCollectCoinsCar;

    public GroundGameModel(Messenger messenger)
    {
        groundModel = new GroundModel();
        this.messenger = messenger;
        messenger.Post("msg.ground.view.update", groundModel.GroundData.GroundWarehourse);
    }

    internal void GroundRequestCallback(SendCollectCoinsCar sendCollectCoinsCar)
    {
        this.sendCollectCoinsCar = sendCollectCoinsCar;
    }

    public void AddCoins(BigDecimal coins)
    {
        // The callback fires only when the store was empty before this deposit, because only then
        // can a car be waiting.
        if (groundModel.GroundData.GroundWarehourse._bigIntValue == 0)
        {
            groundModel.addCoin(coins);
            sendCollectCoinsCar();
        }
        else
            groundModel.addCoin(coins);
        messenger.Post("msg.ground.view.update", groundModel.GroundData.GroundWarehourse);
    }

    /// <summary>
    /// Hands out at most needCoin: with 200 wanted, 500 stored gives 200, 150 stored gives 150, and
    /// an empty store gives 0. Nothing is removed here; ReduceCoins does that after loading.
    /// </summary>
    public BigDecimal RepoenseCoinsCar(BigDecimal needCoin)
    {
        if (groundModel.GroundData.GroundWarehourse > needCoin)
        {
            return needCoin;
        }
        else if (groundModel.GroundData.GroundWarehourse._bigIntValue != 0)
        {
            return groundModel.GroundData.GroundWarehourse;
        }
        else
        {
            return 0;
        }
    }

    public void ReduceCoins(BigDecimal moveCoins)
    {
        groundModel.reduceGroundWarehourseCoin(moveCoins);
        messenger.Post("msg.ground.view.update", groundModel.GroundData.GroundWarehourse);
    }

    internal void SaveModelData()
    {
        groundModel.Save(null, null);
    }
}
