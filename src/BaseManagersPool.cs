/*
 * Keeps every manager record plus a second list of the ones not currently assigned, and handles
 * hiring, swapping and dismissing them. InitPool must run first: it adopts the caller's list,
 * rebuilds the idle list from each record's isUsing flag and starts the id counter at the list's
 * size. AddManager, Employ and CancelEmploy all find the active manager through the virtual
 * FindCurManager, then flip isUsing and add or remove the record in the idle list to match. The
 * hiring price grows fourfold with each id handed out.
 */
using System;
using System.Collections.Generic;

public class BaseManagersPool
{
    /// <summary>
    /// Holds every manager, active or idle; noWorkList holds only those whose isUsing is false, and
    /// the two must be updated together.
    /// </summary>
    protected List<ManagerData> managerList;
    protected List<ManagerData> noWorkList;

    /// <summary>
    /// Last id handed out; AddManager pre-increments it, so a pool built from 3 records gives the
    /// next hire id 4.
    /// </summary>
    protected int curId;

    public List<ManagerData> NoWorkList { get => noWorkList;}
    public List<ManagerData> ManagerDatas { get => managerList; }

    public void InitPool(List<ManagerData> managerList) {
        this.managerList = managerList;
        noWorkList = new List<ManagerData>();
        for (int i = 0; i < managerList.Count; i++)
        {
            ManagerData data = managerList[i];
            if (!data.isUsing)
                noWorkList.Add(data);
        }
        curId = managerList.Count;
    }

    /// <summary>
    /// The new manager is always stored, but becomes the active one only when FindCurManager finds
    /// nobody in use; otherwise it goes straight to the idle list.
    /// </summary>
    public virtual void AddManager(int floor)
    {
        ManagerData managerData = new ManagerData();
        managerData.managerId = ++curId;
        SetType(managerData);
        managerList.Add(managerData);
        if (FindCurManager(floor) == null)
        {
            managerData.isUsing = true;
        }
        else { 
            managerData.isUsing = false;
            noWorkList.Add(managerData);
        }

    }

    /// <summary>
    /// Rolls type 1 to 10: 1 to 3, 4 to 5 and 6 to 7 give the three acceleration tiers, and 8, 9
    /// and 10 the three discount tiers. imageIndex picks one of two portraits inside an
    /// acceleration tier. For example, type 5 gives the middle acceleration tier: speed 5x,
    /// cooldown 600, skill duration 300.
    /// </summary>
    protected void SetType(ManagerData managerData)
    {
        System.Random random = new System.Random();
        int type = random.Next(10)+1;
        int imageIndex = random.Next(2);

        if (type <= 7)
        {
            managerData.skillType = ManagerData.SKILL_ACCELERATE;
            if (type <= 3)
            {
                if (imageIndex == 0)
                {
                    managerData.name = "迪尔";
                    managerData.imageId = 1;
                }
                else
                {
                    managerData.name = "李丽莎";
                    managerData.imageId = 4;
                }

                managerData.level = "初级";
                managerData.multiplySpeed = ManagerData.MULTIPLY_SPEED_THREE;
                managerData.coolDurtion = 300;
                managerData.skillDurtion = 180;
            }
            else if (type <= 5)
            {
                if (imageIndex == 0)
                {
                    managerData.name = "乔治";
                    managerData.imageId = 2;
                }
                else
                {
                    managerData.name = "海瑟薇";
                    managerData.imageId = 5;
                }

                managerData.level = "中级";
                managerData.multiplySpeed = ManagerData.MULTIPLY_SPEED_FIVE;
                managerData.coolDurtion = 600;
                managerData.skillDurtion = 300;
            }
            else
            {
                if (imageIndex == 0)
                {
                    managerData.name = "班尼";
                    managerData.imageId = 3;
                }
                else
                {
                    managerData.name = "斯嘉丽";
                    managerData.imageId = 6;
                }
                managerData.level = "高级";
                managerData.multiplySpeed = ManagerData.MULTIPLY_SPEED_SEVEN;
                managerData.coolDurtion = 1200;
                managerData.skillDurtion = 600;
            }
            // The speed is cast to int, so a 5f speed builds the text with "5" followed by "x".
            managerData.description = "加速" + (int)managerData.multiplySpeed + "x";
        }
        else
        {
            managerData.skillType = ManagerData.SKILL_DISCOUNT;
            if (type == 8)
            {
                managerData.name = "哥达";
                managerData.imageId = 7;
                managerData.level = "初级";
                managerData.reduceCostPercent = ManagerData.REDUCE_COST_30;
                managerData.coolDurtion = 300;
                managerData.skillDurtion = 180;
            }
            if (type == 9)
            {
                managerData.name = "查德";
                managerData.imageId = 8;
                managerData.level = "中级";
                managerData.reduceCostPercent = ManagerData.REDUCE_COST_50;
                managerData.coolDurtion = 600;
                managerData.skillDurtion = 300;
            }
            if (type == 10)
            {
                managerData.name = "钱德勒";
                managerData.imageId = 9;
                managerData.level = "高级";
                managerData.reduceCostPercent = ManagerData.REDUCE_COST_70;
                managerData.coolDurtion = 1200;
                managerData.skillDurtion = 600;
            }
            // The fraction becomes a whole percent: 0.3f times 100 rounds to 30.
            managerData.description = "-" + Math.Round(managerData.reduceCostPercent * 100) + "% 升级费用";
        }
    }

    public ManagerData FindById(int id) {
        for (int i = 0; i < managerList.Count; i++)
        {
            if (managerList[i].managerId == id)
            {
                return managerList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The floor argument is unused here: the first record flagged isUsing is returned, or null
    /// when none is.
    /// </summary>
    public virtual ManagerData FindCurManager(int floor) {

        for (int i = 0; i < managerList.Count; i++)
        {
            if (managerList[i].isUsing)
            {
                return managerList[i];
            }
        }
        return null;
    }
    
    /// <summary>
    /// A null choice changes nothing. Otherwise the current manager, if any, is flagged idle and
    /// added to the idle list, then the chosen one is flagged active and taken out of it.
    /// </summary>
    public virtual void Employ(ManagerData chooseItem,int floor) {
        if (chooseItem == null)
        {
            return;
        }
        ManagerData curItem = FindCurManager(floor);
        if (curItem != null) {
            curItem.isUsing = false;
            noWorkList.Add(curItem);
        }
        chooseItem.isUsing = true;
        noWorkList.Remove(chooseItem);
    }

    /// <summary>
    /// Does nothing when nobody is active; otherwise the active manager moves back to the idle
    /// list.
    /// </summary>
    public void CancelEmploy(int floor)
    {
        ManagerData curItem = FindCurManager(floor);
        if (curItem == null)
        {
            return;
        }
        curItem.isUsing = false;
        noWorkList.Add(curItem);
    }

    /// <summary>
    /// The price is 100 × 4^(curId − 1): curId 1 gives 100, 2 gives 400 and 3 gives 1600. A counter
    /// of zero or below costs 0.
    /// </summary>
    public BigDecimal EmployManagerCost() {
        if (curId <= 0) {
            return 0;
        }
        return 100 * BigDecimal.Pow(4, curId - 1).GetWholePart();
    }
}
