/*
 * Binds the settings dialog to SettingDialogModel: each toggle flips its stored flag, redraws its
 * button and posts a change message for other listeners. OnStart fetches the view and runs
 * InitView before wiring clicks, because the update methods need the label references that
 * InitView finds.
 */
using BFF;
using UnityEngine;
using TMPro;

public class SettingDialogViewModel : AbstractViewModel
{
    SettingDialogView view;
    TextMeshProUGUI bgmText;
    TextMeshProUGUI soundText;
    protected override void OnStart()
    {
        view = gameObject.GetComponent<SettingDialogView>();
        InitView();
        view.bgmBtn.onClick.AddListener(ChangeBgmStatus);
        view.soundBtn.onClick.AddListener(ChangeSoundStatus);
        view.privacyBtn.onClick.AddListener(ShowPrivacy);
    }

    void ChangeBgmStatus()
    {
        if(SettingDialogModel.BgmStatus)
        {
            SettingDialogModel.BgmStatus = false;
        }
        else
        {
            SettingDialogModel.BgmStatus = true;
        }
        UpdateBgmView();
        // Posted after the flag is stored, so a listener reading BgmStatus sees the new value.
        messenger.Post("msg.game.bgm.status.change");
    }

    void ChangeSoundStatus()
    {
        if (SettingDialogModel.SoundStatus)
        {
            SettingDialogModel.SoundStatus = false;
        }
        else
        {
            SettingDialogModel.SoundStatus = true;
        }
        UpdateSoundView();
        messenger.Post("msg.game.sound.status.change");
    }

    void ShowPrivacy()
    {
        // Opens a fixed privacy page in an in-app web view.
        WebViewController.ShowWebView("http://privacy-host.example/app_privacy.htm");
    }

    void InitView()
    {
        // Each button needs a child named Text with a TextMeshProUGUI, or this lookup fails.
        bgmText = view.bgmBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        soundText = view.soundBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        UpdateBgmView();
        UpdateSoundView();
    }

    void UpdateBgmView()
    {
        // When enabled, the button shows the close sprite, the forbid overlay is hidden and the
        // label reads 关闭 (close), naming the action a click performs. When disabled, each of these
        // is reversed.
        if (SettingDialogModel.BgmStatus)
        {
            view.bgmBtn.image.sprite = view.closeBg;
            view.bgmForbid.gameObject.SetActive(false);
            bgmText.text = "关闭";
        }
        else
        {
            view.bgmBtn.image.sprite = view.openBg;
            view.bgmForbid.gameObject.SetActive(true);
            bgmText.text = "开启";

        }
    }

    public void UpdateSoundView()
    {
        if (SettingDialogModel.SoundStatus)
        {
            view.soundBtn.image.sprite = view.closeBg;
            view.soundForbid.gameObject.SetActive(false);
            soundText.text = "关闭";
        }
        else
        {
            view.soundBtn.image.sprite = view.openBg;
            view.soundForbid.gameObject.SetActive(true);
            soundText.text = "开启";
        }
    }

    protected override void Setup()
    {
    }
}
