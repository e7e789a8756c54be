/*
 * Builds one floor object per corridor record under the scene view, stacking each CORRIDORS_HEIGHT
 * below the previous one. The initial list arrives through one message and later floors through
 * another. Every clone gets the game context and a CorridorsController carrying its data. Awake
 * also registers the single static instance.
 */
using System.Collections.Generic;
using BFF;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// 楼层工厂
/// </summary>
public class CorridorsFactory : MonoBehaviour
{
    public const float CORRIDORS_HEIGHT = 2.6f;
    public static CorridorsFactory _instance;

    private GameObject corridor;
    private GameSceneView gameSceneView;
    private GameObject sceneView;
    private Messenger messenger;
    private Context gameContext;

    public static CorridorsFactory Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        // A second instance only logs an error; the newer one still replaces the static reference.
        if (_instance != null)
        {
            BFFLog.Error("A GameSceneController instance has been instantiated");
        }

        _instance = this;
        messenger = gameObject.GetContext().Get<Messenger>();
        messenger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitView);
        messenger.Subscribe<CorridorData>("msg.corridors.add.corridor", AddCorridor);
        gameContext = gameObject.GetContext();
        gameSceneView = gameContext.Get<GameSceneView>();
        sceneView = gameSceneView.sceneView;
        corridor = gameSceneView.corridors;
    }

    private void InitView(IReadOnlyList<CorridorData> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject newCorridor = Instantiate(corridor, sceneView.transform);
            newCorridor.SetContext(gameContext);
            var corridorsController = newCorridor.AddComponent<CorridorsController>();
            corridorsController.SetData(datas[i]);
            var originalPosition = newCorridor.transform.localPosition;
            // The i-th record is placed i heights down, so index 2 sits 5.2 units below the
            // template's position.
            originalPosition.y -= CORRIDORS_HEIGHT * i;
            newCorridor.transform.localPosition = originalPosition;
        }
    }

    public void AddCorridor(CorridorData msg)
    {
        GameObject newCorridor = Instantiate(corridor, sceneView.transform);
        newCorridor.SetContext(gameContext);
        var corridorsController = newCorridor.AddComponent<CorridorsController>();
        corridorsController.SetData(msg);
        var originalPosition = newCorridor.transform.localPosition;
        // Floors are 1-based here: floor 1 stays at the template's height, and floor 3 moves down
        // 5.2 units.
        originalPosition.y -= CORRIDORS_HEIGHT * (msg.Floor - 1);
        newCorridor.transform.localPosition = originalPosition;
    }
}
