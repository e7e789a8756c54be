/*
 * Generic manager view model, keyed by a type number: every handler compares the message's first
 * value with it and ignores other types. Setup subscribes to the manager-change, status and
 * countdown channels. ChangeManager refreshes the animator base from ManagerData,
 * ChangeManagerStatus maps a MangerSkillState code to animator state, widget visibility and
 * sprite, and OnTick writes the remaining time. Clicks are forwarded as messages carrying the
 * type, and this class keeps no skill timing of its own.
 */
using BFF;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ManagerViewModel : BaseManagerViewModel
{
    private Animator animator;
    ManagerView view;
    /// <summary>
    /// Set through SetType and 0 until then; MineManagerFactory passes a floor number here.
    /// </summary>
    private int type;

    protected override void Setup()
    {
        view = gameObject.GetComponent<ManagerView>();
        animator = gameObject.GetComponent<Animator>();
        messenger.Subscribe<IntAndManagerData>(GameMessage.MANAGER_CHANGE_UI, ChangeManager);
        messenger.Subscribe<IntAndInt>(GameMessage.MANAGER_STATUS_CHANGE, ChangeManagerStatus);
        messenger.Subscribe<IntAndInt>(GameMessage.MANAGER_SKILL_COUNT_DOWN, OnTick);
    }

    protected override void OnStart()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(ShowDialog);
        view.skillBtn.onClick.AddListener(StartSkill);
    }

    void StartSkill()
    {
        messenger.Post(GameMessage.MANAGER_SKILL_CLICK, type);
    }

    void ShowDialog()
    {
        // The guide message goes out only while the novice flag is not stored as true; the dialog
        // opens either way.
        if (!PlayerPrefsUtil.GetBool("msg.game.novice.complete"))
        {
            messenger.Post(GameMessage.MSG_GUID_ADD_MANAGER, type);
        }
        DialogFactory.Instance.ShowDialog("MANAGER_DIALOG", type);
    }

    void ChangeManager(IntAndManagerData msg)
    {
        if (msg.Data1 == type)
        {
            ChangeAnimatorStatus(msg.Data2);
        }
    }

    void ChangeManagerStatus(IntAndInt msg)
    {
        if (type != msg.Data1)
        {
            return;
        }
        switch (msg.Data2)
        {
            // LEAVE shows the FIXED animation with both skill widgets hidden.
            case (int)MangerSkillState.LEAVE:
                SetStatus((int)MangerSkillState.FIXED);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(false);
                break;
            // Ready-type codes return to the base animation and show the button with the sprite
            // named in each case.
            case (int)MangerSkillState.FIXED:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(true);
                view.countDownContent.SetActive(false);
                view.skillBtn.image.sprite = view.sprites[(int)SpriteSign.DISCONT_SKILL];
                break;
            case (int)MangerSkillState.SKILL_FIXED:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(true);
                view.countDownContent.SetActive(false);
                view.skillBtn.image.sprite = view.sprites[(int)SpriteSign.ACCELERATE_SKILL];
                break;
            case (int)MangerSkillState.SKILL_ACCELERATE:
                // Running codes add step to the animator base, hide the button and show the
                // countdown.
                SetStatus(curOriginalStand + step);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[(int)SpriteSign.CAR_DISCONUT];
                break;
            case (int)MangerSkillState.SKILL_DISCONT:
                SetStatus(curOriginalStand + step);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[(int)SpriteSign.CAR_ACCELERATE];
                break;
            case (int)MangerSkillState.SKILLED_FIXED:
                // Used-skill codes return to the base animation while the countdown stays visible.
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[(int)SpriteSign.DISCONT_SKILLED];
                break;
            case (int)MangerSkillState.SKILLED_ACCELERATE:
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                view.skillImage.sprite = view.sprites[(int)SpriteSign.ACCELERATE_SKILLED];
                break;
            // Any other code leaves the view as it was.
            default:
                break;
        }
    }

    private void ChangeAnimatorStatus(ManagerData data)
    {
        if (data == null)
        {
            // With no manager data the base falls back to FIXED, so later status changes animate
            // from that value.
            curOriginalStand = (int)MangerSkillState.FIXED;
            return;
        }
        getManagerStatus(data.imageId);
    }

    void SetStatus(int status)
    {
        animator.SetInteger(MANAGER_ANIMATOR_SIGN, status);
    }

    /// <summary>
    /// 倒计时的Tick方法，以每秒为单位，
    /// 执行一次此方法，每秒回传一次需要的参数
    /// </summary>
    /// <param name="msg">经理类型和剩余时间</param>
    void OnTick(IntAndInt msg)
    {
        if (msg.Data1 == type)
        {
            view.countDownText.text = TimeUtils.getTime(msg.Data2);
            view.countDownText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        }
    }
    /// <summary>
    /// Called right after AddComponent by CarManagerController and MineManagerFactory.
    /// </summary>
    public void SetType(int type)
    {
        this.type = type;
    }
}
