/*
 * Once in Awake, shifts the camera left or right so its view's right edge matches where it would
 * be for a view exactly referenceWidth wide.
 */
using UnityEngine;

public class CameraPositionSetter : MonoBehaviour
{
    [SerializeField]
    protected Camera Camera;

    private readonly float referenceWidth = 5.634058f;

    private void Awake()
    {
        AlignCameraToRightSide();
    }

    private void AlignCameraToRightSide()
    {
        var screenWidth = Camera.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - Camera.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
        // A view 1 unit wider than referenceWidth moves the camera 0.5 to the left.
        var offset = screenWidth - referenceWidth;
        Vector3 cameraPosition = Camera.transform.position;
        cameraPosition.x -= offset * 0.5f;
        Camera.transform.position = cameraPosition;
    }
}
