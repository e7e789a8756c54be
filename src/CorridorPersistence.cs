/*
 * Serializable holder for the list of corridor records used in saving and loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CorridorPersistence
{
    public List<CorridorData> datas;
}
