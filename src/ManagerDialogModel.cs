/*
 * Model behind the manager dialog. Setting DialogType picks the manager pool and title, and the
 * other members forward to that pool and post messenger events so the list and dialog can refresh.
 * DialogType must be set before CurManager, AddManagerCost, CancelEmploy or AddManager are used,
 * because pool stays null until then.
 */
using BFF;
using UnityEngine;

public class ManagerDialogModel : MonoBehaviour
{
    private int dialogType;
    private string dialogTitle;
    private BaseManagersPool pool;
    private Messenger messenger;
    public int DialogType
    {
        get
        { return dialogType; }
        set
        {
            dialogType = value;
            if (dialogType == DialogFactory.DIALOG_TYPE_ELEVATOR)
            {
                pool = ElevatorManagerPool.getInstance();
                dialogTitle = "升降梯主管";
            }
            else if (dialogType == DialogFactory.DIALOG_TYPE_CAR)
            {
                pool = CarManagerPool.getInstance();
                dialogTitle = "仓库主管";
            }
            else
            {
                pool = MineManagerPool.getInstance();
                // Any type other than elevator or car is treated as a mine floor. The number
                // itself goes into the title and is passed to the pool as the floor.
                dialogTitle = "矿层" + dialogType + "主管";
            }
        }
    }

    public ManagerData CurManager
    {
        get
        { return pool.FindCurManager(dialogType); }
    }

    public string DialogTitle
    {
        get {
            return dialogTitle;
        }
    }

    public string AddManagerCost
    {
        get {
            return pool.EmployManagerCost().ToString();
        }
    }

    private void Awake()
    {
        messenger = gameObject.GetContext().Get<Messenger>();
    }

    public void CancelEmploy()
    {
        pool.CancelEmploy(dialogType);
        messenger.Post("msg.game.fire.manager", DialogType);
    }

    public bool RequestAddManager()
    {
        return TopTitileGameModel.Instance.AddManager(pool.EmployManagerCost());
    }

    public void AddManager()
    {
        // CurManager is read before pool.AddManager, so it reflects the state before hiring. An
        // empty slot posts the employ message, which makes the dialog refresh its current manager;
        // otherwise the add message lets the list append the new idle manager.
        if (CurManager == null)
        {
            pool.AddManager(dialogType);
            messenger.Post("msg.game.employ.manager", dialogType);
        }
        else
        {
            pool.AddManager(dialogType);
            messenger.Post("msg.game.add.manager", dialogType);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
}
