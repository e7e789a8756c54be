/*
 * Maps each scene name to a controller type, with none for InitScene, and passes the map with
 * LoadingScene to SceneLoader; it also caps frame rate and quits on Escape.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppInitController : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
        Dictionary<string, System.Type> mapper = new Dictionary<string, System.Type>();
        mapper.Add("InitScene", null);
        mapper.Add("LoadingScene", typeof(LoadingSceneControll));
        mapper.Add("GameScene", typeof(GameSceneController));
        BFF.SceneLoader.SetSceneControllers(mapper, "LoadingScene");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
