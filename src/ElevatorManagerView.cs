using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Placeholder component with no behaviour yet.
/// </summary>
public class ElevatorManagerView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
