/*
 * Plays a click sound on each Button found under this object at start, but only while the saved
 * sound setting is on; the setting is reread whenever its change message is posted.
 */
using UnityEngine;
using UnityEngine.UI;
using BFF;

public class SoundController : MonoBehaviour
{
    private Transform[] childTransforms;
    private AudioSource music;
    private AudioClip clickSound;
    private bool soundStatus;

    void Awake()
    {
        clickSound = Resources.Load<AudioClip>("Music/open");
    }

    void Start()
    {
        ChangeSoundStatus();
        var messenger = GameSceneController.Instance.gameObject.GetContext().Get<Messenger>();
        messenger.Subscribe("msg.game.sound.status.change", ChangeSoundStatus);

        music = gameObject.AddComponent<AudioSource>();
        music.clip = clickSound;
        // Only active children present at Start are included, so buttons added or activated later
        // play no click.
        childTransforms = GetComponentsInChildren<Transform>();
        foreach (var item in childTransforms)
        {
            if (item.GetComponent<Button>())
            {
                item.GetComponent<Button>().onClick.AddListener(Click);
            }
        }
    }

    void ChangeSoundStatus()
    {
        soundStatus = PlayerPrefsUtil.GetBool("settingdialog.sound.status");
    }

    public void Click()
    {
        // The AudioSource check covers clicks that come before Start has created it.
        if (music && soundStatus)
        {
            music.PlayOneShot(clickSound);
        }
    }
}
