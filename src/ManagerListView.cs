/*
 * Scrollable list of idle managers drawn from the pool chosen by dialog type. Start subscribes to
 * the dialog's init message. InitListView then picks the pool, subscribes to the fire and add
 * messages and resets the row count to NoWorkList.Count. Rows are bound from NoWorkList by index.
 * Clicking a row's hire button hands that manager to the pool, removes the row and posts the
 * employ message so the dialog refreshes its current manager.
 */
using BFF;
using frame8.Logic.Misc.Other.Extensions;
using frame8.ScrollRectItemsAdapter.Classic;
using frame8.ScrollRectItemsAdapter.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerListView : ClassicSRIA<ManagerViewHolder>
{
    private RectTransform prefab;
    BaseManagersPool pool;
    Messenger messenger;
    int dialogType;

    private Dictionary<RectTransform, ManagerViewHolder> _MapRootToViewsHolder = new Dictionary<RectTransform, ManagerViewHolder>();
    Sprite[] sprites;

    protected override void Awake()
    {
        base.Awake(); // Make sure to call the base!

        // Find the prefab in the resources
        if (!prefab)
        {
            // Loaded from Resources only when no prefab was assigned in the inspector.
            GameObject itemPrefab = Resources.Load<GameObject>("Dialog/ManagerDialog/ManagerDialogItem");
            prefab = itemPrefab.GetComponent<RectTransform>();           
        }
    }

    List<IDisposable> subscribeLists=new List<IDisposable>();
    protected override void Start()
    {
        messenger = gameObject.GetContext().Get<Messenger>();
        IDisposable disposable = messenger.Subscribe<int>("msg.game.init.manager.dialog", InitListView);
        subscribeLists.Add(disposable);
        base.Start(); // Make sure to call the base method, as this is when the views are actually constructed.
        // Portraits come from the parent ManagerDialogView, so the list must sit under that
        // dialog.
        sprites = this.gameObject.GetComponentInParent<ManagerDialogView>().sprites;
    }

    void AddItem(int dialogType)
    {
        if (this.dialogType == dialogType)
        {
            // Inserts one row at the last index, relying on the pool having already appended the
            // manager to NoWorkList.
            InsertItems(pool.NoWorkList.Count - 1, 1);
        }
    }

    void InitListView(int dialogType)
    {
        this.dialogType = dialogType;

        IDisposable fireSubscription = messenger.Subscribe<int>("msg.game.fire.manager", AddItem);

        IDisposable addSubscription = messenger.Subscribe<int>("msg.game.add.manager", AddItem);

        subscribeLists.Add(fireSubscription);
        subscribeLists.Add(addSubscription);

        if (dialogType == DialogFactory.DIALOG_TYPE_ELEVATOR)
        {
            pool = ElevatorManagerPool.getInstance();
        }
        else if (dialogType == DialogFactory.DIALOG_TYPE_CAR)
        {
            pool = CarManagerPool.getInstance();
        }
        else
        {
            pool = MineManagerPool.getInstance();
        }

        ResetItems(pool.NoWorkList.Count);
    }

    protected override ManagerViewHolder CreateViewsHolder(int itemIndex)
    {
        var instance = new ManagerViewHolder();
        instance.Init(prefab, itemIndex);

        _MapRootToViewsHolder[instance.root] = instance;

        return instance;
    }

    protected override void UpdateViewsHolder(ManagerViewHolder vh)
    {
        vh.UpdateViews(pool.NoWorkList[vh.ItemIndex]);
        vh.photo.sprite = sprites[pool.NoWorkList[vh.ItemIndex].imageId];
        // Holders are reused for different rows, so old listeners are cleared first. The lambda
        // reads vh.ItemIndex at click time and so uses the row's current index.
        vh.employBtn.onClick.RemoveAllListeners();
        vh.employBtn.onClick.AddListener(()=> { EmployClick(vh.ItemIndex); });
    }

    public void EmployClick(int choosePosition)
    {
        ManagerData selectedManager = pool.NoWorkList[choosePosition];
        // This is checked before Employ. When a manager already held the slot, Employ (as in
        // MineManagerPool) returns that manager to the end of NoWorkList, so AddItem adds a row
        // for it after the chosen row is removed.
        if (pool.FindCurManager(dialogType) == null)
        {
            pool.Employ(selectedManager, dialogType);
            RemoveItems(choosePosition, 1);
        }
        else 
        {
            pool.Employ(selectedManager, dialogType);
            RemoveItems(choosePosition, 1);
            AddItem(dialogType);
        }
        messenger.Post("msg.game.employ.manager", dialogType);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }
}
