/*
 * Adds a CorridorBottomViewModel to the same GameObject on Awake, so the bottom panel gets its
 * view model at run time.
 */
using UnityEngine;
public class CorridorBottomController : MonoBehaviour
{
    private void Awake()
    {
        gameObject.AddComponent<CorridorBottomViewModel>();
    }
}
