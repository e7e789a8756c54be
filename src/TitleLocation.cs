using UnityEngine;

/// <summary>
/// Records the object's screen position once at Start; Update does nothing.
/// </summary>
public class TitleLocation : MonoBehaviour
{
    private Camera mainCamera;

    private Vector3 initPosition;
    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        // Screen position is taken from Camera.main at Start, so later camera or object moves are
        // not reflected.
        initPosition = World2Screen(Camera.main,this.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 屏幕坐标转换为世界坐标
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public static Vector3 Screen2World(Camera camera, Vector3 screenPos)
    {
        // screenPos.z is the distance from the camera; with z of 0 the result lies on the camera
        // position.
        return camera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// 世界坐标转换为屏幕坐标
    /// </summary>
    /// <param name="wroldPos"></param>
    /// <returns></returns>
    public static Vector3 World2Screen(Camera camera, Vector3 wroldPos)
    {
        return camera.WorldToScreenPoint(wroldPos);
    }
}
