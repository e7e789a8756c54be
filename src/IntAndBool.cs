/*
 * Pairs an int type code with a flag so both can be passed as one message payload.
 */
using UnityEngine;

public class IntAndBool
{
    /// <summary>
    /// TYPE
    /// </summary>
    int data1;

    bool data2;

    public IntAndBool()
    {
    }

    public IntAndBool(int data1, bool data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }
    public bool Data2 { get => data2; set => data2 = value; }
}
