/*
 * Holds the text component that ToastController writes the message into.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToastView : MonoBehaviour
{
    public TextMeshProUGUI toastText;
}
