/*
 * Holds the inspector references for the idle income dialog: elapsed time, coin and doubled coin
 * labels, button text, and the reward video button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IdleIncomeDialogView : MonoBehaviour
{

    public TextMeshProUGUI time;
    public TextMeshProUGUI coin;
    public TextMeshProUGUI doubleCoin;
    public TextMeshProUGUI buttonText;
    public Button showVedio;

}
