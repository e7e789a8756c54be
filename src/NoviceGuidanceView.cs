/*
 * Holds inspector-assigned references to elevator and car controls, menus, coin displays, skills,
 * managers and progress bars, grouped for novice guidance; it contains no logic.
 */
using UnityEngine;

public class NoviceGuidanceView : MonoBehaviour
{
    //收益速率
    public GameObject idleIncome;
    //超级金币
    public GameObject superCoins;
    //标志logo菜单
    public GameObject buttonSign;
    //幸运轮盘
    public GameObject buttonWheel;
    //数据统计菜单
    public GameObject buttonData;
    //地图映射菜单
    public GameObject buttonMap;
    //天赋升华菜单
    public GameObject buttonAscension;
    //电梯升阶按钮
    public GameObject elevatorUpGradeBtn;
    //小车升阶按钮
    public GameObject carUpGradeBtn;
    //solo技能
    public GameObject elevatorSkill;
    public GameObject carSkill;
    //经理按钮
    public GameObject elevatorManager;
    public GameObject carManager;
    //挖矿仓库
    public GameObject groundCoins;
    /// <summary>
    /// The profit-speed, mining-button, shaft and progress fields below are plain references filled
    /// in the editor and stay null until assigned.
    /// </summary>
    public GameObject elevatorProfitSpeed;
    public GameObject carProfitSpeed;
    public GameObject miningCoinsBtn;
    public GameObject miningSuperCoinsBtn;
    public GameObject elevatorAvenue;
    public GameObject elevator;
    public GameObject elevatorMiner;
    public GameObject car;
    public GameObject elevatorProgress;
    public GameObject carProgress;
}
