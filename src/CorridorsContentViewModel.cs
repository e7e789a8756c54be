/*
 * Keeps one corridor panel in step with its floor's data. SetData fills every widget from a
 * CorridorData and records the floor. After that, the handlers subscribed in Awake apply an update
 * only when the message's first value equals that floor, because all corridors share the same
 * channels. The upgrade button posts a request that carries the floor.
 */
using BFF;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 走廊
/// </summary>
public class CorridorsContentViewModel : MonoBehaviour
{
    CorridorsContentView view;
    Messenger messenger;
    TextMeshProUGUI progressText;
    /// <summary>
    /// Set by SetData; every floor-tagged handler compares against it.
    /// </summary>
    int floor;
    private void Awake()
    {
        messenger = gameObject.GetContext().Get<BFF.Messenger>();
        view = gameObject.GetComponent<CorridorsContentView>();
        // The cash label is a child of the slider, found by path; if the path does not exist, Find
        // returns null and the next line throws.
        Transform tf = view.progressBar.transform.Find("CashText/Cash");
        progressText = tf.GetComponent<TextMeshProUGUI>();
        messenger.Subscribe<IntAndInt>(GameMessage.CORRIDOR_LEVEL_UI, UpdateLevel);
        messenger.Subscribe<IntAndBigDecimal>(GameMessage.CORRIDOR_UPGRADE_COST_UI, UpdateCostCoinsView);
        messenger.Subscribe<IntAndBigDecimal>(GameMessage.CORRIDOR_YIELD_SPEED_UI, UpdateYieldSpeedView);
        messenger.Subscribe<IntAndBigDecimal>(GameMessage.CORRIDOR_COINS_COUNT_UI, UpdateCoinCountView);
        messenger.Subscribe<IntAndFloat>(GameMessage.CORRIDOR_CASH_PROGRESS_UI, UpdateCashProgressPercent);
        messenger.Subscribe<IntAndInt>(GameMessage.CORRIDOR_ADD_CASH_NUMBER_UI, UpdateAddCashNumber);
        // This message carries no floor, so one post toggles every corridor's upgrade button.
        messenger.Subscribe<bool>(GameMessage.MSG_CORRIDOR_UPGRADLE_BUTTON_STATE, SetButtonState);
    }

    private void SetButtonState(bool isEnabled)
    {
        view.mineUpgradeBtn.enabled = isEnabled;
    }

    private void Start()
    {
        view.mineUpgradeBtn.onClick.AddListener(OnMineUpgrade);
        // Until the novice flag is stored as true, the button starts disabled; disabling the
        // Button component blocks clicks but leaves it visible.
        if (!PlayerPrefsUtil.GetBool("msg.game.novice.complete"))
        {
            view.mineUpgradeBtn.enabled = false;
        }
    }

    private void OnMineUpgrade()
    {
        // Carries this panel's floor, so one shared channel serves every corridor.
        messenger.Post(GameMessage.MSG_REQUEST_UPGRADE, floor);
    }

    private void UpdateLevel(IntAndInt msg)
    {
        if (msg.Data1 == floor)
        {
            view.grade.text = "LV" + msg.Data2;
        }
    }

    private void UpdateCostCoinsView(IntAndBigDecimal msg)
    {
        if (msg.Data1 == floor)
        {
            view.needCoin.text = msg.Data2.ToString();
            view.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    private void UpdateCoinCountView(IntAndBigDecimal msg)
    {
        if (msg.Data1 == floor)
        {
            view.mineCoin.text = msg.Data2.ToString();
            view.mineCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    private void UpdateYieldSpeedView(IntAndBigDecimal msg)
    {
        if (msg.Data1 == floor)
        {
            view.mineSpeed.text = msg.Data2.ToString() + "/秒";
        }
    }

    private void UpdateCashProgressPercent(IntAndFloat msg)
    {
        if (msg.Data1 == floor)
        {
            // Data2 is a fraction: 0.5 with a maxValue of 10 sets the bar to 5.
            view.progressBar.value = view.progressBar.maxValue * msg.Data2;
        }
    }

    private void UpdateAddCashNumber(IntAndInt msg)
    {
        if (msg.Data1 == floor)
        {
            progressText.text = "+" + msg.Data2;
            progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }

    public void SetData(CorridorData data)
    {
        floor = data.Floor;
        view.floor.text = floor + "";
        view.grade.text = "LV" + data.Grade;
        view.needCoin.text = data.CostUpdateCoins.ToString();
        // Each label's fitter is laid out right after its text changes, as the message handlers
        // also do.
        view.needCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.mineCoin.text = data.CoinCount.ToString();
        view.mineCoin.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.mineSpeed.text = data.YieldSpeed.ToString() + "/秒";
        // Same scaling as UpdateCashProgressPercent; a CashPercent of 1.0 fills the bar.
        view.progressBar.value = view.progressBar.maxValue * data.CashPercent;
        progressText.text = "+" + data.AddCashNumber;
        progressText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
