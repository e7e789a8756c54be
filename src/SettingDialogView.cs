/*
 * Inspector references for the settings buttons, their disabled overlays and the two button
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDialogView : MonoBehaviour
{
    public Button bgmBtn;
    public Button soundBtn;
    public Button privacyBtn;

    public Image bgmForbid;
    public Image soundForbid;

    public Sprite openBg;
    public Sprite closeBg;
}
