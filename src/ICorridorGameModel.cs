/*
 * Contract for the corridor mining model, where floors are addressed by an int index, coin amounts
 * are BigDecimal and cash costs are long, as in ICoinsCashModel. SetCallback takes a delegate of
 * type CorridorGameModel.AddCash. Besides the costs of upgrades, new corridors and managers, the
 * contract covers yield queries, dumping mined coins, manager switching, skills, and SaveModelData
 * for persistence.
 */
using UnityEngine;

public interface ICorridorGameModel
{
    /// <summary>
    /// 初始化走廊
    /// </summary>
    /// <returns></returns>
    int InitCorridor();

    /// <summary>
    /// 设置回调 给金钱赋值
    /// </summary>
    /// <param name="addCash"></param>
    void SetCallback(CorridorGameModel.AddCash addCash);

    /// <summary>
    /// 查询挖矿收益
    /// </summary>
    /// <returns></returns>
    BigDecimal Inquire(int floor,BigDecimal capacity);

    /// <summary>
    /// 矿机倾倒矿场
    /// </summary>
    void DumpCoins(int floor,BigDecimal moveCoins);

    /// <summary>
    /// 升级矿机
    /// </summary>
    void UpgradeMiner(int floor);

    /// <summary>
    /// 计算升级所需金币
    /// </summary>
    /// <param name="floor"></param>
    /// <returns></returns>
    BigDecimal UpgradeNeedCoins(int floor);

    /// <summary>
    /// 创建走廊
    /// </summary>
    void CreateCorridor();

    /// <summary>
    /// 计算新建走廊 所需金币
    /// </summary>
    /// <returns></returns>
    BigDecimal AddCorridorNeedCoins();

    /// <summary>
    /// 计算新建走廊所需钻石
    /// </summary>
    /// <returns></returns>
    long AddCorridorNeedCash();

    /// <summary>
    /// 计算矿工升级所需金额
    /// </summary>
    /// <returns></returns>
    BigDecimal AddManagerNeedCoins(int floor);

    /// <summary>
    /// 保存模型数据
    /// </summary>
    void SaveModelData();

    /// <summary>
    /// 切换矿工
    /// </summary>
    /// <param name="type"></param>
    void ChangeManager(int type);

    /// <summary>
    /// 开始矿工技能
    /// </summary>
    /// <param name="type"></param>
    void StartSkill(int type);


}
