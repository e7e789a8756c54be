/*
 * Logs on start and quits the application when Escape is pressed.
 */
using UnityEngine;

public class LoadingSceneControll : MonoBehaviour
{
    void Start()
    {
        BFF.BFFLog.Debug("LoadingScene");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
