/*
 * Exposes the car pool's current manager, looked up again on each access, and on a skill click
 * stamps when its skill ends and then when its cooldown ends.
 */
using System;
using UnityEngine;

public class CarManagerModel : MonoBehaviour
{
    public ManagerData CurManager
    {
        get
        {
            return CarManagerPool.getInstance().FindCurManager(0);
        }
    }

    public void SkillBtnClick()
    {
        CurManager.accelerateEndTime = DateTime.Now.AddSeconds(CurManager.skillDurtion);
        CurManager.coolingEndTime = CurManager.accelerateEndTime.AddSeconds(CurManager.coolDurtion);
    }
}
