/*
 * Inspector references for the progress image, time text and video button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PromoteDialogView : MonoBehaviour
{
    public Image progress;
    public TextMeshProUGUI time;
    public Button showVedio;
}
