using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no logic.
/// </summary>
public class LevelButtonView : MonoBehaviour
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
