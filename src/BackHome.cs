/*
 * Quits the application when the public button handler is invoked.
 */
using UnityEngine;

public class BackHome : MonoBehaviour
{
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void BtnQuit()
    {
        Application.Quit();
    }
}
