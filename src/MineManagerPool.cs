/*
 * Singleton manager pool for mine floors, keyed by floor number. A floor's current manager is the
 * first entry in managerList with that floor and isUsing set, and idle managers are also kept in
 * noWorkList. Employ swaps the chosen idle manager in and moves the previous one out to
 * noWorkList. AddManager creates a manager with the next id and seats it only if the floor is
 * empty.
 */
using frame8.ScrollRectItemsAdapter.Classic;
using UnityEngine;

public class MineManagerPool : BaseManagersPool
{
    private static class Holder
    {
        /// <summary>
        /// The nested holder keeps the only instance, and the private constructor stops other code
        /// from creating more.
        /// </summary>
        public static MineManagerPool INSTANCE = new MineManagerPool();
    }

    private MineManagerPool()
    {
    }

    public static MineManagerPool getInstance()
    {
        return Holder.INSTANCE;
    }

    public override void Employ(ManagerData chooseItem, int floor)
    {
        if (chooseItem == null)
        {
            return;
        }
        ManagerData curItem = FindCurManager(floor);
        if (curItem != null)
        {
            curItem.isUsing = false;
            noWorkList.Add(curItem);
        }
        chooseItem.isUsing = true;
        chooseItem.floor = floor;
        noWorkList.Remove(chooseItem);
    }

    public override void AddManager(int floor)
    {
        ManagerData newManager = new ManagerData();
        newManager.managerId = ++curId;
        SetType(newManager);
        managerList.Add(newManager);

        if (FindCurManager(floor) == null)
        {
            newManager.isUsing = true;
            newManager.floor = floor;
        }
        else
        {
            newManager.isUsing = false;
            noWorkList.Add(newManager);
        }
    }

    public override ManagerData FindCurManager(int floor)
    {
        for (int i = 0; i < managerList.Count; i++)
        {
            ManagerData item = managerList[i];
            if (item.floor == floor && item.isUsing)
            {
                return managerList[i];
            }
        }
        return null;
    }
}
