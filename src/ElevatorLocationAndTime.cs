/*
 * Mutable holder for the elevator's target position and travel time, posted as one message
 * payload.
 */
using UnityEngine;

public class ElevatorLocationAndTime
{
    float elecatorLocation;

    float elecatorMoveTime;

    public ElevatorLocationAndTime()
    {
    }

    public float ElecatorLocation { get => elecatorLocation; set => elecatorLocation = value; }
    public float ElecatorMoveTime { get => elecatorMoveTime; set => elecatorMoveTime = value; }
}
