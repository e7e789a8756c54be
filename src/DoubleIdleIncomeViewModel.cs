/*
 * Shows the doubled idle income that arrives on the "double.idleincome" message and credits it
 * when the dialog goes away. Setup subscribes and wires the button. Pressing the button closes the
 * dialog through the DialogController close button, and OnDestroy then posts twice the received
 * amount to the coin center and drops the subscription.
 */
using System;
using UnityEngine;
using TMPro;
public class DoubleIdleIncomeViewModel : AbstractViewModel
{
    private DoubleIdleIncomeDialogView view;
    private BigDecimal idleCoins;
    private IDisposable idleIncomeSubscription;
    protected override void OnStart()
    {
    }

    protected override void Setup()
    {
        view = gameObject.GetComponent<DoubleIdleIncomeDialogView>();
        idleIncomeSubscription = messenger.Subscribe<BigDecimal>("double.idleincome", AcceptIdleIncome);
        view.receive.onClick.AddListener(ReceiveIdleIncome);
    }

    /// <summary>
    /// Stores the amount so AddCoins can post it later; the label shows it as is and doubled.
    /// </summary>
    private void AcceptIdleIncome(BigDecimal idleIncome)
    {
        idleCoins = idleIncome;
        view.noDoubleCoins.text = idleCoins.ToString();
        view.toDoubleCoins.text = (idleCoins * 2).ToString();
    }

    /// <summary>
    /// Closing is left to the DialogController close button, so the coins are credited on
    /// destruction rather than here.
    /// </summary>
    private void ReceiveIdleIncome()
    {
       gameObject.GetComponent<DialogController>().closeBtn.onClick.Invoke();
    }

    private void AddCoins() {
        messenger.Post<BigDecimal>("msg.coincenter.coin.add",idleCoins*2);
    }

    /// <summary>
    /// Crediting on destruction pays the doubled amount however the dialog is closed; if no amount
    /// arrived, idleCoins still holds its default.
    /// </summary>
    private void OnDestroy()
    {
        AddCoins();
        idleIncomeSubscription.Dispose();
    }

}
