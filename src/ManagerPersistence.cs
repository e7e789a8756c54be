/*
 * Serializable lists of managers for miners, car and elevator; the constructor starts each list
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using Math = System.Math;

[Serializable]
public class ManagerPersistence {
    public List<ManagerData> minerManagers;
    public List<ManagerData> carManagers;
    public List<ManagerData> elevatorManagers;

    public ManagerPersistence() {
        minerManagers = new List<ManagerData>();
        carManagers = new List<ManagerData>();
        elevatorManagers = new List<ManagerData>();
    }
}
