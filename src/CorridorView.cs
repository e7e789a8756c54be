using UnityEngine;

/// <summary>
/// Prefab references used by the corridor controller and factories to create the pieces of a floor.
/// </summary>
public class CorridorView : MonoBehaviour
{
    /// <summary>
    /// 走廊Viw
    /// </summary>
    public GameObject corridors;
    /// <summary>
    /// 矿工Viw
    /// </summary>
    public GameObject miner;
    /// <summary>
    /// 经理Viw
    /// </summary>
    public GameObject mineManager;
    /// <summary>
    /// 走廊内容
    /// </summary>
    public GameObject corridorsContent;
}
