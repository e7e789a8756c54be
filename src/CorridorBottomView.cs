/*
 * Holds the inspector references for the bottom panel's two purchase buttons and their price
 * labels, which CorridorBottomViewModel reads.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class CorridorBottomView : MonoBehaviour
{
    public Button useCashBtn;
    public Button useCoinBtn;
    public TextMeshProUGUI costCoins;
    public TextMeshProUGUI costCash;
}
