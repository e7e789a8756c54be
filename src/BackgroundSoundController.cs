/*
 * Keeps the attached AudioSource playing or stopped to match the saved background-music setting.
 */
using UnityEngine;
using BFF;

public class BackgroundSoundController : MonoBehaviour
{
    private AudioSource bgm;

    void Start()
    {
        bgm = GetComponent<AudioSource>();
        var messenger = GameSceneController.Instance.gameObject.GetContext().Get<Messenger>();
        messenger.Subscribe("msg.game.bgm.status.change", ChangeBgmStatus);
        // Applies the current setting once, since the subscription only reacts to later changes.
        ChangeBgmStatus();
    }

    void ChangeBgmStatus()
    {
        if (PlayerPrefsUtil.GetBool("settingdialog.bgm.status"))
        {
            bgm.Play();
            return;
        }
        bgm.Stop();
    }
}
