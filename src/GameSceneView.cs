/*
 * Holds scene and corridor references set in the Inspector. Its helper creates a SceneController
 * object with a GameSceneController only when no instance exists yet.
 */
using UnityEngine;
using BFF;

public class GameSceneView : MonoBehaviour
{
    public GameObject sceneView;
    public GameObject corridors;

    void Awake()
    {
    }
    void Start()
    {
    }


    void InstantiateControllerForDevelop()
    {
        if (GameSceneController.Instance == null)
        {
            var sceneControllerGo = new GameObject();
            sceneControllerGo.name = "SceneController";
            sceneControllerGo.AddComponent<GameSceneController>();
            BFFLog.Debug("GameSceneView inits a GameSceneController instance");
        }
    }
}
