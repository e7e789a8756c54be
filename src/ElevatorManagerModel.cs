/*
 * Reads the elevator's current manager from the pool on each access. A skill press sets the skill
 * end to now plus its duration, and the cooldown end to that time plus the cooling duration.
 */
using System;
using UnityEngine;
using BFF;
using Random = System.Random;

public class ElevatorManagerModel : MonoBehaviour
{
    public ManagerData CurManager => ElevatorManagerPool.getInstance().FindCurManager(0);

    public void SkillBtnClick() {
        CurManager.accelerateEndTime = DateTime.Now.AddSeconds(CurManager.skillDurtion);
        CurManager.coolingEndTime = CurManager.accelerateEndTime.AddSeconds(CurManager.coolDurtion);
    }
}
