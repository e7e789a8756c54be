/*
 * Opens a dialog with an elastic scale-up and closes it with a scale-down that then destroys it.
 * Open shows the object at 90% scale, grows it to full size, and posts an open message through the
 * messenger in the object's context. The close button waits 0.1 seconds and then calls Close. Each
 * tween is built once and is restarted on later calls.
 */
using BFF;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
    public Button closeBtn;
    private Vector3 max = new Vector3(1, 1, 1);
    private Vector3 min = new Vector3(0.9f, 0.9f, 0.9f);
    public const float startTime = 1f;
    public const float endTime = 0.4f;

    private Tween startAnimator;
    private Tween endAnimator;

    void Start()
    {
        closeBtn.onClick.AddListener(delegate { StartCoroutine(doClose() ); });
    }

    public void Open()
    {
        //初始化大小
        transform.localScale = min;

        gameObject.SetActive(true);

        //缩放动画
        if (startAnimator == null)
        {
            startAnimator = transform.DOScale(max, startTime).SetEase(Ease.OutElastic);
            // Auto-kill is turned off so the tween survives completion and can be restarted on the
            // next Open.
            startAnimator.SetAutoKill(false);
        }
        else
        {
            startAnimator.Restart();
        }

        gameObject.GetContext().Get<Messenger>().Post("msg.util.open.dialog");
    }

    /// <summary>
    /// Never reset, because the object is destroyed when the close tween completes.
    /// </summary>
    private bool isClosing = false;

    public void Close()
    {
        if (isClosing)
        {
            return;
        }
        if (endAnimator == null)
        {
            endAnimator = transform.DOScale(min, endTime);
            // The dialog is destroyed only once the scale-down has finished.
            endAnimator.OnComplete(CloseDialog);
            endAnimator.SetAutoKill(false);
        }
        else
        {
            endAnimator.Restart();
        }

        isClosing = true;

        
        Messenger messenger = gameObject.GetContext().Get<Messenger>();
        // The close message is posted only after the saved novice flag is true.
        if (PlayerPrefsUtil.GetBool("msg.game.novice.complete"))
        {
            messenger.Post("msg.util.close.dialog");
            Debug.Log("unity   新手引导完成，true");
        }
    }

    IEnumerator doClose()
    {
        yield return new WaitForSeconds(0.1f);
        Close();
    }

    private void CloseDialog()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Kept for Restart, so they are killed with the dialog.
        startAnimator?.Kill();
        endAnimator?.Kill();
    }
}
