/*
 * Central list of the PlayerPrefs key strings used with PlayerPrefsUtil, so a value is written and
 * read under the same key; for example, ThreadSaveData reads NOVICE_COMPLETE before it starts
 * autosaving.
 */
using System;
using UnityEngine;
public class GamePlayerPrefsKey
{
	public const String GAME_EXIT_TIME = "msg.game.exit.time";
	public const String PROMOTE_DOUNLE_INCOME_STATE = "msg.game.promote.doubleincome.state";
	public const String PROMOTE_MAX_TIME = "msg.game.promote.maxtime";
	public const String PROMOTE_COUNT_DOWN = "msg.game.promote.countdown";
	public const String AGREE_PRIVACY = "msg.game.first.agree.privacy"; // 首次是否同意隐私政策
	public const String IDLEINCOME_AGREE_PRIVACY = "msg.game.idleIncome.first.agree.privacy"; // 矿工是否同意隐私政策
	public const String BGM_STATUS = "settingdialog.bgm.status";
	public const String SOUND_STATUS = "settingdialog.sound.status";
	public const String NOVICE_COMPLETE = "msg.game.novice.complete";
}
