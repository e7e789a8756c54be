/*
 * Fits the main camera once at Start, scaling its orthographic size by the ratio of a chosen
 * screen height to the screen width, relative to the design resolution.
 */
using UnityEngine;
using UnityEngine.UI;



public class ResolutionAdapter : MonoBehaviour
{
    public float DesignWidth = 720f;
    public float DesignHeight = 1280f;
    public float DesignOrthographicsSize = 6.4f;

    public bool SupportNotCh = false;//默认支持刘海屏

    void Start() {
        SetupOrthographicsSize();
    }

    private void SetupOrthographicsSize() {
        float nativeHeight  = Screen.height;//系统screen.height  不考虑刘海屏
        if (!SupportNotCh)
        {
            nativeHeight = Screen.safeArea.height;
        }
        Debug.LogFormat("screenHeight:{0},width={1},actual height={2}, safeArea height={3},safe width={4}", Screen.height, Screen.width, nativeHeight,Screen.safeArea.height,Screen.safeArea.width);
        // With full height used, design 720x1280 at size 6.4 shows 7.2 units across; a 1080x2160
        // screen gets 6.4*2160/1280/1080*720 = 7.2, which is still 7.2 units wide.
        Camera.main.orthographicSize = this.DesignOrthographicsSize * nativeHeight / this.DesignHeight / Screen.width * this.DesignWidth;
    }
}
