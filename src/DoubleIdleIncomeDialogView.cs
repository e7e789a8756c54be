/*
 * Holds the inspector references for the doubled idle income dialog: the plain and doubled amounts
 * and the button that collects them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class DoubleIdleIncomeDialogView : MonoBehaviour
{
    public TextMeshProUGUI noDoubleCoins;
    public TextMeshProUGUI toDoubleCoins;
    public Button receive;
}
