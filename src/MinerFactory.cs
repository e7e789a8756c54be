/*
 * Spawns miner objects for one corridor floor. Awake takes the shared messenger from the
 * GameObject's context and subscribes to add-miner messages. SetFloor must be called so the floor
 * filter matches. Each new miner is placed under this corridor, shifted sideways by its id, given
 * a MinerViewModel with its floor and id, and attached to the same context.
 */
using UnityEngine;
using BFF;

public class MinerFactory : MonoBehaviour
{
    public const int ADD_MINER_GRADE = 5;
    public const int MINER_MAX_NUMBER = 5;
    CorridorView corridorView;
    Context context;
    Messenger messenger;
    int floor;
    int minerId;

    /// <summary>
    /// Indexed by miner id − 1, so valid ids are 1 to 5, and id 3 sits at the corridor's base x.
    /// </summary>
    public static float[] POS_OFFSET = {-0.4f,-0.2f,0f,0.2f,0.4f };

    private void Awake()
    {
        context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        corridorView = gameObject.GetComponent<CorridorView>();
        messenger.Subscribe<IntAndInt>("msg.corridors.add.miner", AddMiner);
    }

    public void SetFloor(int floor) {
        this.floor = floor;
    }

    /// <summary>
    /// Every corridor's factory gets every add message; only the one whose floor matches Data1
    /// spawns the miner numbered Data2.
    /// </summary>
    private void AddMiner(IntAndInt msg)
    {
        if (msg.Data1 != floor)
            return;
        NewMiner(msg.Data2);
    }

    private void NewMiner(int id)
    {
        GameObject miner = Instantiate(corridorView.miner, gameObject.transform);
        Vector3 pos = miner.transform.localPosition;
        pos.x += POS_OFFSET[id-1];
        miner.transform.localPosition = pos;
        MinerViewModel minerViewModel = miner.AddComponent<MinerViewModel>();
        minerViewModel.SetFloorAndMinerId(floor, id);
        // The context is set after the view model is added and given its floor and id.
        miner.SetContext(context);
    }
}
