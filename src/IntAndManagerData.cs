/*
 * Carries an owner type code together with its manager data. ElevatorGameModel posts it to the
 * manager UI whenever the manager changes.
 */
using UnityEngine;

public class IntAndManagerData
{
    /// <summary>
    /// TYPE 电梯是-1 载人车是-2 其他是矿洞
    /// </summary>
    int data1;

    /// <summary>
    /// 管理员数据，没有管理员时为空
    /// </summary>
    ManagerData data2;

    public IntAndManagerData()
    {
    }

    public IntAndManagerData(int data1, ManagerData data2)
    {
        this.data1 = data1;
        this.data2 = data2;
    }

    public int Data1 { get => data1; set => data1 = value; }
    public ManagerData Data2 { get => data2; set => data2 = value; }
}
