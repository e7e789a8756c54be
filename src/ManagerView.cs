/*
 * Scene references for a manager's skill button, countdown and sprites indexed through SpriteSign.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ManagerView : MonoBehaviour
{
    public Button skillBtn;
    public GameObject countDownContent;
    public Image skillImage;
    public TextMeshProUGUI countDownText;
    public Sprite[] sprites;
}
