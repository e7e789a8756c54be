/*
 * Holds the warehouse coin text and the red and green indicator objects.
 */
using UnityEngine;
using TMPro;

public class GroundView : MonoBehaviour
{
    public TextMeshProUGUI text;
    public GameObject red;
    public GameObject green;
}
