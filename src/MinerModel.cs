/*
 * Stores runtime state for every miner in one dictionary, keyed by a combined number built from
 * floor and in-floor id. It also works out how many miners a corridor grade allows and sets one
 * velocity on all of them. The corridor list passed to the constructor is not used; the dictionary
 * starts empty.
 */
using System.Collections.Generic;
using System;

public class MinerModel
{
    public const int MINER_MAX_NUMBER = 5;

    public const int ADD_MINER_GRADE = 5;

    public const int MAX_COUNT = 10;

    Dictionary<int, MinerStatusData> datas;

    public MinerModel(IReadOnlyList<CorridorData> corridorDatas)
    {
        datas = new Dictionary<int, MinerStatusData>();
    }

    /// <summary>
    /// Miner 1 of the floor must be added first: later miners copy its current velocity, and a
    /// missing first miner makes the dictionary lookup throw. Adding the same floor and id twice
    /// makes Dictionary.Add throw.
    /// </summary>
    public void AddMiner(int floor,int id)
    {
        int minerID = GetMinerId(floor ,id);
        MinerStatusData data = new MinerStatusData(minerID);
        if (id != 1) {
            MinerStatusData first = datas[GetMinerId(floor,1)];
            data.curVelocity = first.curVelocity;
        }
        datas.Add(minerID, data);
    }

    /// <summary>
    /// Returns null when that floor and id were never added.
    /// </summary>
    public MinerStatusData FindMinerByID(int floor ,int id) {
        int minerID = GetMinerId(floor, id);
        MinerStatusData minerStatus;
        datas.TryGetValue(minerID, out minerStatus);
        return minerStatus;
    }

    /// <summary>
    /// floor × 10 + id, so floor 3, miner 2 gives 32. Ids stay unique only while below MAX_COUNT.
    /// </summary>
    public int GetMinerId(int floor ,int id) {
        return floor * MAX_COUNT + id;
    }

    /// <summary>
    /// Reverses GetMinerId: 32 splits into floor 3 and id 2.
    /// </summary>
    public IntAndInt GetFloorAndId(int minerId) {
        int floor = minerId / MAX_COUNT;
        int id = minerId - floor * MAX_COUNT;
        return new IntAndInt(floor, id);
    }

    /// <summary>
    /// One extra miner every 5 grades, clamped to 1 to 5: grades 0 to 4 give 1, 5 to 9 give 2, 20
    /// and above give 5. A grade of −7 gives −1 + 1 = 0, which clamps to 1.
    /// </summary>
    public int MaxId(int grade)
    {
        int maxId = grade / ADD_MINER_GRADE + 1 ;
        if (maxId < 1)
            return 1;
        if (maxId > MINER_MAX_NUMBER)
            return MINER_MAX_NUMBER;
        return maxId;
    }

    /// <summary>
    /// Every miner from 1 up to MaxId(grade) must already exist, since each lookup result is
    /// written to directly.
    /// </summary>
    public void ChangefloorVelocity(int floor,int grade,float velocity) {
        int length = MaxId(grade);
        for (int i = 1; i <= length; i++)
        {
            FindMinerByID(floor, i).curVelocity = velocity;
        }
    }

}
/// <summary>
/// restTime starts at TOTAL_TIME and curVelocity at 1. Each instance creates its own cancellation
/// source.
/// </summary>
public class MinerStatusData
{
    public const int TOTAL_TIME = 5653;
    public int minerId;
    public int restTime = TOTAL_TIME;
    public DateTime startTime;
    public float curVelocity;
    public int millisecondsDelay;
    public System.Threading.CancellationTokenSource cts;
    public bool isRunning;
    public MinerStatusData(int minerId) {
        this.minerId = minerId;
        this.curVelocity = 1;
        this.cts = new System.Threading.CancellationTokenSource();
    }

    
}
