/*
 * Runs one toast's life. ShowToast sets the text and scales the toast up from 0.7 to 1 with an
 * elastic tween. A coroutine then waits the display time, scales the toast back to 0.7 and
 * destroys the object. For example, a displayTime of 1.5 grows over 1 s, starts shrinking 1.5 s
 * after the call and is destroyed about 1.9 s after it.
 */
using BFF;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using TMPro;


/// <summary>
/// 此脚本挂载在toast弹窗上
/// 
/// 脚本功能： 控制toast弹窗生命周期
/// </summary>
public class ToastController : MonoBehaviour
{
    public enum ToastType
    {
        CASH = 0,
        COIN = 1,
    }

    private float showTime;
    public const float startTime = 1f;
    public const float endTime = 0.4f;
    Vector3 max = new Vector3(1, 1, 1);
    Vector3 min = new Vector3(0.7f, 0.7f, 0.7f);

    Tween startAnimator;
    Tween endAnimator;
    ToastView view;
    TextMeshProUGUI text;
    void Awake()
    {
        view = gameObject.GetComponent<ToastView>();
        // Requires a ToastView on the same object; ShowToast uses text, so Awake must have run
        // first.
        text = view.toastText;
    }

    /// <summary>
    /// 显示toast弹窗
    /// </summary>
    /// <param name="toastText">显示文字</param>
    /// <param name="displayTime">展示时长</param>
    public void ShowToast(string toastText, float displayTime)
    {
        text.text = toastText;
        showTime = displayTime;
        Open();
        StartCoroutine(DoClose());
    }

    void Open()
    {
        transform.localScale = min;
        gameObject.SetActive(true);
        if (startAnimator == null)
        {
            startAnimator = transform.DOScale(max, startTime);
            startAnimator.SetEase(Ease.OutElastic);
            // Auto-kill is off so the tween survives completion and Restart can replay it.
            startAnimator.SetAutoKill(false);
        }
        else
        {
            startAnimator.Restart();
        }
    }

    IEnumerator DoClose()
    {
        yield return new WaitForSeconds(showTime);
        if (endAnimator == null)
        {
            endAnimator = transform.DOScale(min, endTime);
            // Destruction happens only when the shrink finishes, not when the wait ends.
            endAnimator.OnComplete(Close);
            endAnimator.SetAutoKill(false);
        }
        else
        {
            endAnimator.Restart();
        }

    }

    void Close()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Kept for Restart, so they are killed with the toast.
        startAnimator?.Kill();
        endAnimator?.Kill();
    }
}
