/*
 * Defines the string channel names used with the messenger. Senders and subscribers meet on equal
 * strings, so a constant's value, not its name, is what links the two ends. Several constants are
 * used as prefixes with a manager type number appended, which gives one channel per type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMessage
{
    /// <summary>
    /// Subscribers state the payload type they expect, such as IntAndInt or IntAndBigDecimal, so
    /// each post on a channel must send that type.
    /// </summary>
    public const string CAR_REQUEST_MSG_COLLECT = "msg.car.request.msg.collect";
    public const string CAR_REQUEST_COLLECT = "msg.car.request.collect";
    public const string CAR_REPOENSE_COLLECT = "msg.car.repoense.collect";
    public const string CAR_STATE = "msg.car.state";
    public const string SEND_SPEED = "msg.progress.send.speed";
    public const string START_COUNTDOWN = "msg.start.countdown";
    public const string CORRIDORS_INIT_VIEW = "msg.corridors.init.view";
    /// <summary>
    /// Appended with a manager type; the payload is a bool, true while that type has a manager.
    /// </summary>
    public const string CORRIDORS_HAVE_MANAGER = "msg.corridors.miner.haveManager";
    public const string CORRIDORS_ADD_COINS = "msg.corridors.add.coins";
    public const string CORRIDORS_REPOENSE_MSG_COLLECT = "msg.corridors.repoense.msg.collect";
    public const string CORRIDORS_MINER_MOVE = "msg.corridors.miner.move";
    /// <summary>
    /// Appended with a manager type; carries a float speed multiplier, 1.0 when no accelerate skill
    /// is running.
    /// </summary>
    public const string MANAGER_SKILL_ACCELERATE = "msg.manager.accelerate";

    public const string MANAGER_SKILL_ACCELERATE1 = "msg.manager.accelerate1";
    /// <summary>
    /// Appended with a manager type; carries a float discount, 0.0 when no discount skill is
    /// running.
    /// </summary>
    public const string MANAGER_SKILL_DISCOUNT = "msg.manager.discount";
    public const string MINER_CLICK = "msg.miner.click";
    /// <summary>
    /// Posted with the manager type when a generic manager's skill button is pressed.
    /// </summary>
    public const string MANAGER_SKILL_CLICK = "msg.manager.skill.click";
    public const string MANAGER_CHANGE = "msg.manager.change";

    public const string CORRIDOR_BOTTOM_UI = "msg.corridors.bottom.ui";
    /// <summary>
    /// Carries floor and new level as an int pair; only the panel whose floor matches updates its
    /// label.
    /// </summary>
    public const string CORRIDOR_LEVEL_UI = "msg.corridors.level.ui";
    /// <summary>
    /// Floor paired with a BigDecimal yield, shown with a per-second suffix.
    /// </summary>
    public const string CORRIDOR_YIELD_SPEED_UI = "msg.corridors.yield.speed.ui";
    /// <summary>
    /// Floor paired with the upgrade cost as a BigDecimal.
    /// </summary>
    public const string CORRIDOR_UPGRADE_COST_UI = "msg.corridors.upgrade.cost.ui";
    /// <summary>
    /// Floor paired with a float fraction of the progress slider's maximum, for example 0.25 for a
    /// quarter bar.
    /// </summary>
    public const string CORRIDOR_CASH_PROGRESS_UI = "msg.corridors.cash.progress.ui";
    /// <summary>
    /// Floor paired with an int, shown with a leading plus sign.
    /// </summary>
    public const string CORRIDOR_ADD_CASH_NUMBER_UI = "msg.corridors.add.cash.number.ui";
    /// <summary>
    /// Floor paired with the coin stock as a BigDecimal.
    /// </summary>
    public const string CORRIDOR_COINS_COUNT_UI = "msg.corridors.coins.count.ui";
    public const string CORRIDORS_ADD_CORRIDOR = "msg.corridors.add.corridor";
    public const string CORRIDORS_ADD_MINER = "msg.corridors.add.miner";

    /// <summary>
    /// Manager type paired with a MangerSkillState code, which ManagerViewModel maps to animator
    /// state, button and countdown visibility and sprite.
    /// </summary>
    public const string MANAGER_STATUS_CHANGE = "msg.manager.status.change";

    /// <summary>
    /// Manager type paired with its ManagerData; a null payload is handled as no manager, with the
    /// animator base set to FIXED.
    /// </summary>
    public const string MANAGER_CHANGE_UI = "msg.manager.change.ui";

    /// <summary>
    /// Manager type paired with the seconds left, which TimeUtils.getTime formats for the countdown
    /// label.
    /// </summary>
    public const string MANAGER_SKILL_COUNT_DOWN = "msg.manager.skill.count.down";

    public const string CORRIDORS_USE_CASH_CLICK = "msg.corridors.usecaseclick";
    public const string CORRIDORS_USE_COIN_CLICK = "msg.corridors.usecoinclick";
    public const string INIT_MANAGER_DIALOG = "msg.game.init.manager.dialog";

    /// <summary>
    /// Fire and employ are used with a manager type appended, so each type has its own pair of
    /// channels, and a subscriber must append the same number.
    /// </summary>
    public const string FIRE_MANAGER = "msg.game.fire.manager";
    public const string EMPLOY_MANAGER = "msg.game.employ.manager";
    public const string ADD_MANAGER = "msg.game.add.manager";

    public const string SOUND_STATUS_CHANGE = "msg.game.sound.status.change";
    public const string BGM_STATUS_CHANGE = "msg.game.bgm.status.change";

    /// <summary>
    /// Unlike most values here, this one has no msg. prefix; matching is still by the exact string.
    /// </summary>
    public const string DOUBLE_IDELINCOME = "double.idleincome";
    /// <summary>
    /// 电梯-消息
    /// </summary>
    public const string MSG_COLLECT_COINS = "msg.elevator.msgcollectcoins";
    /// <summary>
    /// 电梯-收集金币
    /// </summary>
    public const string COLLECT_COINS = "msg.elevator.collectcoins";
    /// <summary>
    /// 电梯-卸金币
    /// </summary>
    public const string UNISTALL_GOLD_COINS = "msg.elevator.uninstallcoins";

    public const string REMAINING_SPACE = "msg.elevator.remainingspace";
    /// <summary>
    /// 底层仓库-增加金币
    /// </summary>
    public const string ADD_GROUNDWAREHOURSECOIN = "msg.ground.addcoin";
    /// <summary>
    /// 总仓库-请求电梯升级金币
    /// </summary>
    public const string COINCENTER_REQUEST_ELEVATOR_NEEDCOINS = "msg.coincenter.request.elevator.needcoins";
    /// <summary>
    /// 总仓库-回复电梯升级结果
    /// </summary>
    public const string COINCENTER_RESPONE_ELEVATOR_RESULT = "msg.coincenter.respone.elevator.result";
    /// <summary>
    /// 总仓库-请求车子升级金币
    /// </summary>
    public const string COINCENTER_REQUEST_CAR_NEEDCOINS = "msg.coincenter.request.car.needcoins";
    /// <summary>
    /// 总仓库-回复车子升级结果
    /// </summary>
    public const string COINCENTER_RESPONE_CAR_RESULT = "msg.coincenter.respone.car.result";
    /// <summary>
    /// 总仓库-请求走廊升级金币
    /// </summary>
    public const string COINCENTER_REQUEST_CORRIDOR_NEEDCOINS = "msg.coincenter.request.corridor.needcoins";
    /// <summary>
    /// 总仓库-回复走廊升级金币
    /// </summary>
    public const string COINCENTER_RESPONE_CORRIDOR_RESULT = "msg.coincenter.respone.corridor.result";
    /// <summary>
    /// 总仓库-请求增加走廊需要金币
    /// </summary>
    public const string COINCENTER_REQUEST_ADD_CORRIDOR_NEEDCOINS = "msg.coincenter.request.add.corridor.needcoins";
    /// <summary>
    /// 总仓库-回复新增走廊结果
    /// </summary>
    public const string COINCENTER_RESPONE_ADD_CORRIDOR_RESULT = "msg.coincenter.respone.add.corridor.result";
    /// <summary>
    /// 总仓库-请求增加走廊需要现金
    /// </summary>
    public const string COINCENTER_REQUEST_ADD_CORRIDOR_NEEDCASH = "msg.coincenter.request.add.corridor.needcash";
    ///<summary>
    ///总金币变化
    /// </summary>
    public const string COINCENTER_COIN_CHANGE = "msg.coincenter.coin.change";
    /// <summary>
    /// 总现金变化
    /// </summary>
    public const string COINCENTER_CASH_CHANGE = "msg.coincenter.cash.change";     
    /// <summary>
    /// 增加金币
    /// </summary>
    public const string COINCENTER_COIN_ADD = "msg.coincenter.coin.add";
    /// <summary>
    /// 增加现金
    /// </summary>
    public const string COINCENTER_CASH_ADD = "msg.coincenter.cash.add";
    /// <summary>
    /// 请求招募员工-金币
    /// </summary>
    public const string COINCENTER_REQUEST_ADD_MANAGER_NEEDCOINS = "msg.coincenter.request.add.manager.needcoins";
    /// <summary>
    /// 回复招募员工-金币
    /// </summary>
    public const string COINCENTER_RESPONE_ADD_MANAGER_NEEDCOINS = "msg.coincenter.respone.add.manager.needcoins";
    /// <summary>
    /// 金币仓库-请求挂机收益
    /// </summary>
    public const string COINCENTER_REQUEST_IDLEINCOME = "msg.coincenter.request.idleincome";
    /// <summary>
    /// 金币仓库-回复挂机收益
    /// </summary>
    public const string COINCENTER_RESPONE_IDLEINCOME = "msg.coincenter.respone.idleincome";
    /// <summary>
    /// 车-接受挂机收益消息
    /// </summary>
    public const string COINCENTER_ACCEPT_CAR_IDLEINCOME = "msg.coincenter.accept.car.idleincome";
    
    /// <summary>
    /// 电梯-接受挂机收益消息
    /// </summary>
    public const string COINCENTER_ACCEPT_ELEVATOR_IDLEINCOME = "msg.coincenter.accept.elevator.idleincome";
    /// <summary>
    ///走廊-接受挂机收益消息
    /// </summary>
    public const string COINCENTER_ACCEPT_CORRIDOR_IDLEINCOME = "msg.coincenter.accept.corridor.idleincome";

    /// <summary>
    /// 游戏-开始
    /// </summary>
    public const string STARTGAME = "msg.game.start";
    /// <summary>
    /// 游戏-结束
    /// </summary>
    public const string ENDGAME = "msg.game.end";

    /// <summary>
    /// 游戏-下载完成
    /// </summary>
    public const string DOWNLOAD_OVER = "msg.game.downloadover";

    /// <summary>
    /// 更新电梯-距离和时间
    /// </summary>
    public const string MSG_ELEVATOR_MOVE_LOCATIONANDTIME = "msg.elevator.move.locationAndTime";
    /// <summary>
    /// 电梯载重的进度条
    /// </summary>
    public const string MSG_ELEVATOR_PROGRESS_LOAD_TIME = "msg.elevator.progress.load.time";
    /// <summary>
    /// 更新电梯界面
    /// </summary>
    public const string MSG_ELEVATOR_VIEW_UPDATE = "msg.elevator.view.update";
    /// <summary>
    /// 电梯移动固定速度
    /// </summary>
    public const string MSG_ELEVATOR_YIELSSPEED_UPDATE = "msg.elevator.yieldspeed.update";
    /// <summary>
    /// 电梯-点击升级
    /// </summary>
    public const string MSG_ELEVATOR_ON_CLICK = "msg.elevator.on.click";
    /// <summary>
    /// 电梯-升级需要的金币
    /// </summary>
    public const string MSG_ELEVATOR_UPGRADLE_NEED_COINS = "msg.elevator.upgradle.need.coins";
    /// <summary>
    /// 车-加速器
    /// </summary>
    public const string MSG_CAR_MOVE_ACCELERATE = "msg.car.move.accelerate";
    /// <summary>
    /// 车-消除加速器状态
    /// </summary>
    public const string MSG_CAR_RESET = "msg.car.reset";
    /// <summary>
    /// 底层载重进度条
    /// </summary>
    public const string MSG_CAR_PROGRESS_LOAD_TIME = "msg.car.progress.load.time";
    /// <summary>
    /// 车-升级界面
    /// </summary>
    public const string MSG_CAR_VIEW_UPDATE = "msg.car.view.update";
    /// <summary>
    /// 车-点击升级
    /// </summary>
    public const string MSG_CAR_ON_CLICK = "msg.car.on.click";
    /// <summary>
    /// 车-升级需要的金币
    /// </summary>
    public const string MSG_CAR_UPGRADLE_NEED_COINS = "msg.car.upgradle.need.coins";
    /// <summary>
    /// 底层仓库-更新界面
    /// </summary>
    public const string MSG_GROUND_VIEW_UPDATE = "msg.ground.view.update";
    /// <summary>
    /// 顶部仓库-更新界面
    /// </summary>
    public const string MSG_TOP_COINS_VIEW_UPDATE = "msg.top.coin.view.update";
    /// <summary>
    /// 顶部仓库-更新界面
    /// </summary>
    public const string MSG_TOP_SUPRTCOINS_VIEW_UPDATE = "msg.top.supercoin.view.update";
    /// <summary>
    /// 顶部仓库-挂机收益更新界面 
    /// </summary>
    public const string MSG_TOP_IDLEINCOME_VIEW_UPDATE = "msg.top.idleincome.view.update";
    /// <summary>
    /// 走廊升级按钮点击
    /// </summary>
    public const string MSG_REQUEST_UPGRADE = "msg.request.upgrade";
    
    
    /// <summary>
    /// 请求生产金币-底层启动
    /// </summary>
    public const string MSG_REQUEST_MINE = "msg.request.mine";
    
    
    //*通知当前状态是第五步
    public const string STEP_FIVE_RESULT = "msg.step.five";
    //*通知当前状态是第1步
    public const string STEP_MINNE_RESULT = "msg.step.mine";
    public const string STEP_EIGHT_RESULT = "msg.step.eight";
    //*通知当前状态是第九步
    public const string STEP_NINE_RESULT = "msg.step.nine";
    public const string STEP_TEN_RESULT = "msg.step.ten";
    //*通知当前状态是第11步
    public const string STEP_ElEVEN_RESULT = "msg.step.eleven";
    public const string STEP_THIRTEEN_RESULT = "msg.step.thirteen";
    public const string START_CAR_MOVE = "msg.start.car.move";
    public const string STEP_TEN_SHOW_VIEW = "msg.start.ten.show.view";

    //引导销毁添加
    public const string MSG_GUID_ADD_CAR_MANAGER = "msg.guid.add.car.manager";
    /// <summary>
    /// Per-kind siblings of the car guide message that CarManagerViewModel posts when its dialog
    /// opens.
    /// </summary>
    public const string MSG_GUID_ADD_ELEVATOR_MANAGER = "msg.guid.add.elevator.manager";
    public const string MSG_GUID_ADD_CORRIDOR_MANAGER = "msg.guid.add.corridor.manager";
    /// <summary>
    /// ManagerViewModel posts this with its type, and only while the novice-complete preference is
    /// not true.
    /// </summary>
    public const string MSG_GUID_ADD_MANAGER = "msg.guid.add.manager";

    public const string MSG_GUID_SHOW_RECRUIT = "msg.guid.show.recruit";
    public const string MSG_GUID_CANCEL_GUIDETO = "msg.guid.cancel.guideto";
    public const string MSG_GUID_HIDE_GUIDETO = "msg.guid.hide.guideto";

    public const string STEP_TWENTY_THREE = "msg.step.twentythree";

    /// <summary>
    /// Carries a bool; every corridor panel subscribes, so one post enables or disables all
    /// corridor upgrade buttons together.
    /// </summary>
    public const string MSG_CORRIDOR_UPGRADLE_BUTTON_STATE = "msg.corridor.upgradle.button.state";
    /// <summary>
    /// These values sit under their own msg.ad. prefix, apart from the game channels.
    /// </summary>
    public const string SUCCESS_CALLBACK = "msg.ad.success";
    public const string FAILIURE_CALLBACK = "msg.ad.failure";
    
    
    public const string OPEN_DIALOG = "msg.util.open.dialog";
    public const string ClOSE_DIALOG = "msg.util.close.dialog";
}
