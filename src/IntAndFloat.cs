/*
 * Pairs an int with a float in one object so they can be passed as one payload.
 */
using System.Numerics;
using UnityEngine;

public class IntAndFloat
{
    int data1;

    float data2;

    public IntAndFloat(int data1, float data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }
    public float Data2 { get => data2; set => data2 = value; }
}
