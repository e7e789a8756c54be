using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class ManagerItemView : MonoBehaviour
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
