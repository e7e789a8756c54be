/*
 * ElevatorGameModel uses this pair for the manager status and the countdown values, each tagged
 * with an owner code.
 */
using UnityEngine;

/// <summary>
/// <para>双int参数包 方便通过Messenger传参</para>
/// </summary>
public class IntAndInt
{
    int int1;
    int int2;

    public IntAndInt(int data1, int data2)
    {
        int1 = data1;
        int2 = data2;
    }

    public int Data1 { get => int1; set => int1 = value; }
    public int Data2 { get => int2; set => int2 = value; }
}
