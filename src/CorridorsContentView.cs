/*
 * Holds the inspector-assigned references for a corridor panel: background objects, the coin,
 * speed, floor, level and cost labels, the upgrade button and the progress slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 走廊
/// </summary>
public class CorridorsContentView : MonoBehaviour
{
    public GameObject corridorBackground;
    public GameObject liftAvenue;
    public GameObject box;
    public TextMeshProUGUI mineCoin;
    public TextMeshProUGUI mineSpeed;
    public TextMeshProUGUI floor;
    public TextMeshProUGUI grade;
    public TextMeshProUGUI needCoin;
    public Button mineUpgradeBtn;
    public Slider progressBar;
}
