/*
 * Static bgm and sound switches with no cached state; each get and set goes straight to
 * PlayerPrefsUtil under its own key.
 */
using UnityEngine;

/// <summary>
/// 设置弹窗
/// 1.bgm
/// 2.音效
/// 3.隐私相关
/// </summary>
public class SettingDialogModel
{
    public static bool BgmStatus { get { return PlayerPrefsUtil.GetBool("settingdialog.bgm.status"); } set { PlayerPrefsUtil.SetBool("settingdialog.bgm.status", value); } }
    public static bool SoundStatus { get { return PlayerPrefsUtil.GetBool("settingdialog.sound.status"); } set { PlayerPrefsUtil.SetBool("settingdialog.sound.status", value); } }
}
