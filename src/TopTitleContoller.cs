/*
 * On Awake, adds a TopTileViewModel component to this object.
 */
using BFF;
using UnityEngine;

public class TopTitleContoller : MonoBehaviour
{
    private void Awake() {
        gameObject.AddComponent<TopTileViewModel>();
        
    }
}
