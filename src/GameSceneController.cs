/*
 * Sets up and tears down the game scene. Awake claims the static Instance and creates a context
 * under the root context holding the scene view, a CommandQueue and a Messenger, then attaches it
 * to this GameObject. Start fills the manager pools from XML, builds the dialog, corridor,
 * factory, title and manager objects with that context, starts the periodic save timers and
 * creates the GameModel. OnDestroy records the exit time and, if the novice flag is set, writes
 * the manager data and the game data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BFF;
using SDKCommon;

public class GameSceneController : MonoBehaviour
{
    private GameSceneView sceneView;
    private GameModel game;
    private static GameSceneController _instance;
    public static GameSceneController Instance { get { return _instance; } }

    void Awake()
    {
        // A second controller only logs an error and still replaces the first as Instance.
        if (GameSceneController._instance != null)
        {
            BFFLog.Error("A GameSceneController instance has benn instantiated");
        }
        GameSceneController._instance = this;

        // Components added in Start read this context from their GameObject, so it has to be set
        // here in Awake.
        Context context = new Context(Context.RootContext());
        this.gameObject.SetContext(context);

        sceneView = GameObject.Find("SceneView").GetComponent<GameSceneView>();
        context.Set(sceneView);
        context.Set(new CommandQueue());
        context.Set(new Messenger());
    }

    // Start is called before the first frame update
    void Start()
    {
        InitManagerPool();
        Context context = this.gameObject.GetContext();
        // Each Create step sets the context on its GameObject before adding the component, so the
        // component's Awake can already read the shared Messenger.
        CreateDialogFactory(context);
        CreateCorridorBottomController(context);
        CreateMineFactory(context);
        CreateElevatorFactory(context);
        CreateGroundFactory(context);
        CreateCarFactory(context);
        CreateTopTitleController(context);
        CreateElevatorManager(context);
        CreateCarManager(context);
        // save runs every 5000 ms on the main thread (ThreadSaveData posts it there).
        context.Get<Messenger>().Subscribe("msg.game.end", EndGame);

        BFFLog.Debug("GameSceneController Start Completed");
        //程序启动开启保存数据线程

        ThreadSaveData.loop(save, ThreadSaveData.DURATION_FIVE);
        // The exit-time timer is started from a coroutine, so it begins only two seconds after
        // Start.
        StartCoroutine(StartExitTimeSaving());
        // OnDestroy also uses this model to save game data.
        game = new GameModel(context.Get<Messenger>());
        if (!PlayerPrefsUtil.GetBool("msg.game.novice.complete"))
        {
            this.gameObject.AddComponent<NoviceGuidanceViewModel>();
        }
    }

    void CreateDialogFactory(Context context)
    {
        GameObject go = GameObject.Find("DialogFactory");
        // An existing object found by name is reused, and the component is added only if it is
        // absent, so repeated calls do not stack components.
        if (go == null)
        {
            go = new GameObject("DialogFactory");
        }
        go.SetContext(context);
        if (go.GetComponent<DialogFactory>() == null)
        {
            go.AddComponent<DialogFactory>();
        }
    }

    void CreateMineFactory(Context context)
    {
        GameObject go = GameObject.Find("MineFactory");
        if (go == null)
        {
            go = new GameObject("MineFactory");
        }
        go.SetContext(context);
        if (go.GetComponent<CorridorsFactory>() == null)
        {
            go.AddComponent<CorridorsFactory>();
        }
    }

    void CreateElevatorManager(Context context)
    {
        // This expects the named object to be in the scene and adds a controller on every call.
        GameObject go = GameObject.Find("ElevatorManager");
        go.SetContext(context);
        go.AddComponent<ElevatorManagerController>();
    }
    void CreateCarManager(Context context)
    {
        GameObject go = GameObject.Find("CarManager");
        go.SetContext(context);
        go.AddComponent<CarManagerController>();
    }

    void CreateElevatorFactory(Context context)
    {
        GameObject go = new GameObject("ElevatorFactory");
        go.SetContext(context);
        if (go.GetComponent<ElevatorFactory>() == null)
        {
            go.AddComponent<ElevatorViewModels>();
        }
    }

    void CreateGroundFactory(Context context)
    {
        GameObject go = new GameObject("GroundFactory");
        go.SetContext(context);
        if (go.GetComponent<GroundFactory>() == null)
        {
            go.AddComponent<GroundViewModels>();
        }
    }

    void CreateCarFactory(Context context)
    {
        GameObject go = new GameObject("CarFactory");
        go.SetContext(context);
        if (go.GetComponent<CarFactory>() == null)
        {
            go.AddComponent<CarViewModels>();
        }
    }

    void CreateCorridorBottomController(Context context)
    {
        GameObject go = GameObject.Find("CorridorBottom");
        go.SetContext(context);
        go.AddComponent<CorridorBottomController>();
    }

    void CreateTopTitleController(Context context)
    {
        GameObject go = GameObject.Find("TopTile");
        go.SetContext(context);
        go.AddComponent<TopTitileViewModels>();
    }

    void InitManagerPool()
    {

        // When LoadXML returns null, an empty persistence object takes its place. Each null list
        // becomes empty, so every pool is initialized with a list.
        ManagerPersistence managerP = XmlOperationUtil.GetInstance().LoadXML(typeof(ManagerPersistence)) as ManagerPersistence;
        if (managerP == null)
        {
            managerP = new ManagerPersistence();
        }
        if (managerP.minerManagers == null)
        {
            managerP.minerManagers = new List<ManagerData>();
        }
        if (managerP.carManagers == null)
        {
            managerP.carManagers = new List<ManagerData>();
        }
        if (managerP.elevatorManagers == null)
        {
            managerP.elevatorManagers = new List<ManagerData>();
        }
        MineManagerPool.getInstance().InitPool(managerP.minerManagers);
        CarManagerPool.getInstance().InitPool(managerP.carManagers);
        ElevatorManagerPool.getInstance().InitPool(managerP.elevatorManagers);
    }

    private void EndGame()
    {
    }

    private void OnDestroy()
    {
        // The current time, converted to a long, is narrowed to int and stored under the exit-time
        // key, the same key that saveExitTime writes periodically.
        PlayerPrefsUtil.SetInt("msg.game.exit.time", (int)TimeUtils.ConvertDataTimeToLong(System.DateTime.Now));
        if (PlayerPrefsUtil.GetBool("msg.game.novice.complete"))
        {
            SaveManagerData();
            game.SaveGameData();
        }
    }

    private void SaveManagerData()
    {
        // Gathers the current ManagerDatas of all three pools and writes them through the same XML
        // utility that InitManagerPool reads from.
        ManagerPersistence managerP = new ManagerPersistence();
        managerP.carManagers = CarManagerPool.getInstance().ManagerDatas;
        managerP.elevatorManagers = ElevatorManagerPool.getInstance().ManagerDatas;
        managerP.minerManagers = MineManagerPool.getInstance().ManagerDatas;
        XmlOperationUtil.GetInstance().WriteXML(managerP, typeof(ManagerPersistence));
    }
    /// <summary>
    /// Timer callback; ThreadSaveData runs it on the main thread.
    /// </summary>
    private void save(object sender, System.Timers.ElapsedEventArgs e)
    {
        SaveManagerData();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    //延迟开启保存退出时间线程
    IEnumerator StartExitTimeSaving()
    {
        yield return new WaitForSeconds(2);

        ThreadSaveData.loop(saveExitTime, ThreadSaveData.DURATION_ONE);

    }
    private void saveExitTime(object sender, System.Timers.ElapsedEventArgs e)
    {
        PlayerPrefsUtil.SetInt("msg.game.exit.time", (int)TimeUtils.ConvertDataTimeToLong(System.DateTime.Now));

    }
}
