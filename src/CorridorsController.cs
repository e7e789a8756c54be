/*
 * Builds one corridor on Awake: it instantiates the content panel under this object, shares the
 * context with it, and adds a miner factory and a manager factory. SetData must come after Awake,
 * since it passes the floor to both factories and the full data to the panel.
 */
using BFF;
using UnityEngine;/// <summary>
                  /// 走廊
                  /// </summary>
public class CorridorsController : MonoBehaviour
{
    CorridorView corridorView;
    Context context;
    MinerFactory minerFactory;
    MineManagerFactory mineManagerFactory;
    CorridorsContentViewModel corridorsContentViewModel;
    void Awake()
    {
        context = gameObject.GetContext();
        corridorView = gameObject.GetComponent<CorridorView>();
        CreateContent();
        CreateMiner();
        CreateManager();
    }

    private void CreateMiner()
    {
        minerFactory = gameObject.AddComponent<MinerFactory>();
    }

    private void CreateManager()
    {
        mineManagerFactory = gameObject.AddComponent<MineManagerFactory>();
    }

    private void CreateContent()
    {
        GameObject corridorContent = Instantiate(corridorView.corridorsContent, gameObject.transform);
        // The context must be set before the view model is added, because AddComponent runs its
        // Awake at once and that Awake reads the messenger from the context.
        corridorContent.SetContext(context);
        corridorsContentViewModel = corridorContent.AddComponent<CorridorsContentViewModel>();
    }

    public void SetData(CorridorData data)
    {
        minerFactory.SetFloor(data.Floor);
        mineManagerFactory.SetFloor(data.Floor);
        corridorsContentViewModel.SetData(data);
    }
}
