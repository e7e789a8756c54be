/*
 * Scene references for the top bar's coin, idle coin and cash texts and its settings button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TopTitleView : MonoBehaviour
{
    public TextMeshProUGUI coin;
    public TextMeshProUGUI idleCoins;
    public TextMeshProUGUI cash;
    public Button setting;
}
