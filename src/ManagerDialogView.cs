/*
 * Inspector-wired UI for the manager dialog: the title, the current manager's photo, name, level
 * and description, the action buttons, the hire cost text, and portrait sprites indexed by
 * imageId.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ManagerDialogView : MonoBehaviour
{

    public TextMeshProUGUI title;
    public Image curPhoto;
    public TextMeshProUGUI curName;
    public TextMeshProUGUI curLevel;
    public TextMeshProUGUI curDescription;

    public Button cancelBtn;
    public Button recycleBtn;
    public TextMeshProUGUI assignCost;
    public Button assignBtn;

    public GameObject curManagerContent;

    public Sprite[] sprites;
}
