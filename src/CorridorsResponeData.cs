/*
 * Pairs a floor number with a status flag; the default constructor gives floor 1 and false.
 */
using UnityEngine;

public class CorridorsResponeData
{
    private int floor;
    private bool updateStatus;

    public int Floor { get => floor; set => floor = value; }
    public bool UpdateStatus { get => updateStatus; set => updateStatus = value; }

    public CorridorsResponeData()
    {
        floor = 1;
        updateStatus = false;
    }

    public CorridorsResponeData(int floor, bool status)
    {
        this.floor = floor;
        updateStatus = status;
    }
}
