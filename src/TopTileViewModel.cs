/*
 * Drives the top title bar: Setup subscribes to coin, cash and idle-income messages, and OnStart
 * binds the view and model components and the settings button. Each income source reports its own
 * value. The bar shows the smallest of the three divided by 10 as coins per second, and it answers
 * idle-income requests with that model value after a short delay.
 */
using BFF;
using BFF.MVVMS;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 顶部标题ViewModel.
/// </summary>
public class TopTileViewModel : AbstractViewModel
{
    /// <summary>
    /// 标题View.
    /// </summary>
    private TopTitleView view;

    /// <summary>
    /// 标题Model.
    /// </summary>
    private TopTitleModel model;

    protected override void Setup()
    {
        messenger.Subscribe<BigDecimal>("msg.coincenter.coin.add", AddSumCoins);
        messenger.Subscribe<long>("msg.coincenter.cash.add", AddCash);
        messenger.Subscribe<BigDecimal>("msg.coincenter.request.add.manager.needcoins", AddManager);
        messenger.Subscribe("msg.coincenter.request.idleincome", RequestIdleIncome);
        messenger.Subscribe<BigDecimal>("msg.coincenter.accept.car.idleincome", CaculateCarIndleIncome);
        messenger.Subscribe<BigDecimal>("msg.coincenter.accept.elevator.idleincome", CaculateElevatorIndleIncome);
        messenger.Subscribe<BigDecimal>("msg.coincenter.accept.corridor.idleincome", CaculateCorridorIndleIncome);
    }

    /// <summary>
    /// The last value reported by each source. Each starts at 0, so the minimum stays at or below 0
    /// until all three have reported.
    /// </summary>
    private BigDecimal carIndleIncome = 0;
    private BigDecimal elevatorIndleIncome = 0;
    private BigDecimal corridorIndleIncome = 0;

    private void CaculateCorridorIndleIncome(BigDecimal income)
    {
        corridorIndleIncome = income;
        CaculateIndleIncome();
    }

    private void CaculateCarIndleIncome(BigDecimal income)
    {
        carIndleIncome = income;
        CaculateIndleIncome();
    }

    private void CaculateElevatorIndleIncome(BigDecimal income)
    {
        elevatorIndleIncome = income;
        CaculateIndleIncome();
    }

    private void CaculateIndleIncome()
    {
        // Car 100, elevator 50 and corridor 80 give a minimum of 50, stored as 5 and shown as
        // "5/秒".
        BigDecimal minIncome = carIndleIncome < elevatorIndleIncome ? carIndleIncome : elevatorIndleIncome;
        minIncome = minIncome < corridorIndleIncome ? minIncome : corridorIndleIncome;
        model.IdleCoins = minIncome / 10;
        view.idleCoins.text = model.IdleCoins.ToString() + "/秒";
    }

    protected override void OnStart()
    {
        view = gameObject.GetComponent<TopTitleView>();
        model = gameObject.GetComponent<TopTitleModel>();
        InitView();
        view.setting.onClick.AddListener(Setting);
    }

    private void Setting()
    {
        DialogFactory.Instance.ShowDialog("SETTING_DIALOG");
    }

    private void InitView()
    {
        // The first display shows the model's idle coins without the "/秒" suffix that later
        // updates add.
        view.idleCoins.text = model.IdleCoins.ToString();
        view.coin.text = model.Coin.ToString();
        view.cash.text = model.SuperCash.ToString();
    }

    private void AddManager(BigDecimal needCoins)
    {

    }

    private void RequestIdleIncome()
    {
        // The reply goes out from a coroutine, so the requester gets it on a later frame.
        StartCoroutine(doDig());
    }

    System.Collections.IEnumerator doDig()
    {
        yield return new WaitForSeconds(0.1f);//延迟执行
        // Sends the model's value at the moment the delay ends, not at the moment of the request.
        messenger.Post("msg.coincenter.respone.idleincome", model.IdleCoins);
    }
    private void AddSumCoins(BigDecimal coins)
    {
        // The model is updated first and the label is then redrawn from the model's total.
        model.AddSumCoins(coins);
        view.coin.text = model.Coin.ToString();
    }

    private void AddCash(long cash)
    {
        model.AddCash(cash);
        view.cash.text = model.SuperCash.ToString();
    }
}
