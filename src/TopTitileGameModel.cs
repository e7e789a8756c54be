/*
 * Keeps the player's coin total, cash and idle income in a TopTitleModel and posts each new value
 * on the messenger so the top bar can redraw. Other models report each part's income through the
 * Caculate methods, and those figures are combined into one idle value. Spending goes through
 * Upgrade for coins or the cash path for cash, and each takes money only when the balance covers
 * the price. The constructor posts the loaded values at once and answers idle-income requests sent
 * on the messenger.
 */
using BFF;
using System.Numerics;
using Assets.Schemes.Menu.Scripts.Mvc.Model;
using Newtonsoft.Json;

/// <summary>
/// Holds coins, cash and idle income; the last instance built is the static Instance.
/// </summary>
public class TopTitileGameModel
{
    /// <summary>
    /// Instance is null until the first constructor runs; GameModel builds this model before the
    /// elevator model, whose UpGrade calls Instance.AddCash.
    /// </summary>
    public static TopTitileGameModel Instance
    {
        get
        {
            return _instance;
        }
    }

    TopTitleModel model;
    Messenger messenger;
    private static TopTitileGameModel _instance;
    /// <summary>
    /// Each part's income starts at 0, so the minimum, and therefore idle income, stays 0 until
    /// every part reports a higher figure.
    /// </summary>
    BigDecimal carIndleIncome = 0;
    BigDecimal elevatorIndleIncome = 0;
    BigDecimal corridorIndleIncome = 0;

    public TopTitileGameModel(Messenger messenger)
    {
        _instance = this;
        this.messenger = messenger;
        model = new TopTitleModel();
        UpdateSumCoins();
        UpdateCash();
        UpdateIdleIncome();
        // The reply reads IdleCoins at the time of each request, not at subscription.
        messenger.Subscribe("msg.coincenter.request.idleincome", () => messenger.Post("msg.coincenter.respone.idleincome", model.IdleCoins));
        // Coins added through this message also raise the step message in AddSumCoins.
        messenger.Subscribe<BigDecimal>("msg.coincenter.coin.add", AddSumCoins);
    }

    public void CaculateCorridorIndleIncome(BigDecimal income)
    {
        this.corridorIndleIncome = income;
        CaculateIndleIncome();
    }

    public void CaculateCarIndleIncome(BigDecimal income)
    {
        this.carIndleIncome = income;
        CaculateIndleIncome();
    }

    public void CaculateElevatorIndleIncome(BigDecimal income)
    {
        this.elevatorIndleIncome = income;
        CaculateIndleIncome();
    }

    /// <summary>
    /// Idle income is limited by the slowest of carrier, elevator and corridors, divided by 10.
    /// Example: 50, 30 and 40 give 3.
    /// </summary>
    private void CaculateIndleIncome()
    {
        // Two comparisons give the minimum of the three; GameModel reports 0 for a part without a
        // manager, which pulls the total down to 0.
        BigDecimal minIncome = carIndleIncome < elevatorIndleIncome ? carIndleIncome : elevatorIndleIncome;
        minIncome = minIncome < corridorIndleIncome ? minIncome : corridorIndleIncome;
        model.IdleCoins = minIncome / 10;
        UpdateIdleIncome();
    }

    /// <summary>
    /// These wrappers all spend coins through the same balance check in Upgrade.
    /// </summary>
    public bool AddManager(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool AddCorridorCashUpdate(long needCash)
    {
        return AddMineUpgradeUseCash(needCash);
    }

    public bool AddCorridorUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool CorridorUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool CarUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public bool ElevatorUpdate(BigDecimal needCoins)
    {
        return Upgrade(needCoins);
    }

    public void AddSumCoins(BigDecimal coins)
    {
        model.AddSumCoins(coins);
        UpdateSumCoins();
        // Posted on every addition, including each carrier delivery.
        messenger.Post("msg.step.eleven");
    }

    public void AddCash(long cash)
    {
        model.AddCash(cash);
        UpdateCash();
    }

    /// <summary>
    /// Takes the coins only when the balance covers the price; otherwise shows a toast and returns
    /// false.
    /// </summary>
    public bool Upgrade(BigDecimal needCoins)
    {
        bool canUpgrade = false;//默认不能升级
        // A price equal to the balance is accepted. Example: 100 coins against a price of 100
        // leaves 0 and returns true.
        if (model.Coin >= needCoins)
        {
            model.Coin -= needCoins;
            canUpgrade = true;//能升级
            // Only the coin total is reposted; idle income does not change here.
            UpdateSumCoins();
        }
        else
        {
            canUpgrade = false;//金币不够，不能升级
            DialogFactory.Instance.ShowToast("金币不足", 1.5f);
        }

        return canUpgrade;
    }

    /// <summary>
    /// Same as Upgrade, but pays in cash.
    /// </summary>
    private bool AddMineUpgradeUseCash(long cash)
    {
        bool canUpgrade = false;//默认不能升级
        if (model.SuperCash >= cash)
        {
            model.SuperCash -= cash;
            canUpgrade = true;//能升级
            UpdateCash();
        }
        else
        {
            canUpgrade = false;//现金不够，不能升级
            DialogFactory.Instance.ShowToast("现金不足", 1.5f);
        }

        return canUpgrade;
    }

    private void UpdateSumCoins()
    {
        messenger.Post("msg.top.coin.view.update", model.Coin);
    }

    private void UpdateCash()
    {
        messenger.Post("msg.top.supercoin.view.update", model.SuperCash);
    }

    private void UpdateIdleIncome()
    {
        messenger.Post("msg.top.idleincome.view.update", model.IdleCoins);
    }

    internal void SaveModelData()
    {
        model.save(null, null);
    }
}
