/*
 * Creates a corridor's manager view once. SetFloor stores the floor and calls EmplyManager, which
 * instantiates the prefab under this object and gives its view model the floor as its type.
 */
using BFF;
using UnityEngine;

public class MineManagerFactory : MonoBehaviour
{
    Context context;
    CorridorView corridorView;
    GameObject manager;
    int floor;
    void Awake()
    {
        context = gameObject.GetContext();
        corridorView = gameObject.GetComponent<CorridorView>();
    }

    public void SetFloor(int floor)
    {
        this.floor = floor;
        EmplyManager();
    }

    public void EmplyManager()
    {
        // Repeated SetFloor calls keep the first instance and its original type.
        if (manager == null)
        {
            manager = Instantiate(corridorView.mineManager, gameObject.transform);
            manager.AddComponent<ManagerViewModel>().SetType(floor);
            manager.SetContext(context);
        }
    }
}
