/*
 * Drives the car manager's on-screen state from the end times stored on the pool's current
 * manager. OnStart wires the manager button to the dialog and the skill button to StartSkill, then
 * subscribes to the car-type employ and fire messages. Every path ends in UpdateView, which picks
 * one of four states (no manager, skill running, cooling, ready), sets the animator and widgets,
 * and posts the multipliers for the car type. While a skill runs or cools, a CountDownTimer feeds
 * OnTick and calls UpdateView again when it finishes, so the view moves on by itself.
 */
using BFF;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CarManagerViewModel : BaseManagerViewModel
{
    private Animator animator;
    CarManagerModel model;
    ManagerView view;
    /// <summary>
    /// Only one timer is kept, and UpdateView cancels the old one before creating another, so two
    /// countdowns do not write the same label.
    /// </summary>
    CountDownTimer countDownTimer;

    protected override void OnStart()
    {
        model = gameObject.GetComponent<CarManagerModel>();
        view = gameObject.GetComponent<ManagerView>();
        animator = gameObject.GetComponent<Animator>();
        gameObject.GetComponent<Button>().onClick.AddListener(ShowDialog);
        view.skillBtn.onClick.AddListener(StartSkill);
        // Applies the current state once at start rather than waiting for an employ or fire
        // message.
        ChangeManagerStatus();
        // Channel names are the base message plus the car type number, so only car-type employ and
        // fire events reach this handler.
        messenger.Subscribe(GameMessage.EMPLOY_MANAGER + (int)ManagerType.CAR_TYPE, ChangeManagerStatus);
        messenger.Subscribe(GameMessage.FIRE_MANAGER + (int)ManagerType.CAR_TYPE, ChangeManagerStatus);
    }

    protected override void Setup()
    {
    }

    void ShowDialog()
    {
        messenger.Post(GameMessage.MSG_GUID_ADD_CAR_MANAGER);
        DialogFactory.Instance.ShowDialog("MANAGER_DIALOG", (int)ManagerType.CAR_TYPE);
    }

    void StartSkill()
    {
        // The model writes the new end times first, so the UpdateView that follows sees the skill
        // as running.
        model.SkillBtnClick();
        UpdateView();
    }

    void ChangeManagerStatus()
    {
        ChangeAnimatorStatus();
        UpdateView();
    }

    void ChangeAnimatorStatus()
    {
        // With no manager the animator base falls back to FIXED; otherwise it comes from
        // getManagerStatus with the manager's image id.
        if (model.CurManager == null)
        {
            curOriginalStand = (int)MangerSkillState.FIXED;
            return;
        }
        getManagerStatus(model.CurManager.imageId);
    }

    void UpdateView()
    {
        var curManager = model.CurManager;
        // No manager: hide both skill widgets and post neutral values, multiplier 1.0 and discount
        // 0.0, plus a false manager flag for the car type.
        if (curManager == null)
        {
            view.skillBtn.gameObject.SetActive(false);
            view.countDownContent.SetActive(false);
            SetStatus((int)MangerSkillState.FIXED);
            messenger.Post(GameMessage.MANAGER_SKILL_ACCELERATE + (int)ManagerType.CAR_TYPE, 1.0f);
            messenger.Post(GameMessage.MANAGER_SKILL_DISCOUNT + (int)ManagerType.CAR_TYPE, 0.0f);
            messenger.Post(GameMessage.CORRIDORS_HAVE_MANAGER + (int)ManagerType.CAR_TYPE, false);
        }
        else
        {
            messenger.Post(GameMessage.CORRIDORS_HAVE_MANAGER + (int)ManagerType.CAR_TYPE, true);
            // Skill running: the animator goes to base plus step, and only the active skill's
            // value is posted while the other is reset to neutral.
            if (DateTime.Now < curManager.accelerateEndTime)
            {
                SetStatus(curOriginalStand + step);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                if (curManager.skillType == (int)ManagerSkillType.ACCELERATE)
                {
                    view.skillImage.sprite = view.sprites[(int)SpriteSign.CAR_ACCELERATE];
                    messenger.Post(GameMessage.MANAGER_SKILL_DISCOUNT + (int)ManagerType.CAR_TYPE, 0.0f);
                    messenger.Post(GameMessage.MANAGER_SKILL_ACCELERATE + (int)ManagerType.CAR_TYPE, curManager.multiplySpeed);
                }
                else
                {
                    view.skillImage.sprite = view.sprites[(int)SpriteSign.CAR_DISCONUT];
                    messenger.Post(GameMessage.MANAGER_SKILL_ACCELERATE + (int)ManagerType.CAR_TYPE, 1.0f);
                    messenger.Post(GameMessage.MANAGER_SKILL_DISCOUNT + (int)ManagerType.CAR_TYPE, curManager.reduceCostPercent);
                }
                // Rounded up so a partial second still counts: 2.3 seconds left gives 3 ticks.
                int ticks = (int)Math.Ceiling((curManager.accelerateEndTime - DateTime.Now).TotalSeconds);
                if (countDownTimer != null)
                {
                    countDownTimer.Cancel();
                }
                // UpdateView is passed as the final callback, so the view re-evaluates itself when
                // the countdown ends, for example moving from running to cooling.
                countDownTimer = new CountDownTimer(1, ticks, OnTick, UpdateView);
            }
            else
            {
                // Skill over: both effects are reset to neutral before the cooldown is checked.
                messenger.Post(GameMessage.MANAGER_SKILL_ACCELERATE + (int)ManagerType.CAR_TYPE, 1.0f);
                messenger.Post(GameMessage.MANAGER_SKILL_DISCOUNT + (int)ManagerType.CAR_TYPE, 0.0f);
                if (DateTime.Now < curManager.coolingEndTime)
                {
                    SetStatus(curOriginalStand);
                    view.skillBtn.gameObject.SetActive(false);
                    view.countDownContent.SetActive(true);
                    if (curManager.skillType == (int)ManagerSkillType.ACCELERATE)
                    {
                        view.skillImage.sprite = view.sprites[(int)SpriteSign.ACCELERATE_SKILLED];
                    }
                    else
                    {
                        view.skillImage.sprite = view.sprites[(int)SpriteSign.DISCONT_SKILLED];
                    }
                    int ticks = (int)Math.Ceiling((curManager.coolingEndTime - DateTime.Now).TotalSeconds);
                    if (countDownTimer != null)
                    {
                        countDownTimer.Cancel();
                    }
                    countDownTimer = new CountDownTimer(1, ticks, OnTick, UpdateView);
                }
                else
                {
                    // Ready: the skill button shows the sprite for this manager's skill type, and
                    // no timer is started.
                    SetStatus(curOriginalStand);
                    view.skillBtn.gameObject.SetActive(true);
                    view.countDownContent.SetActive(false);
                    if (curManager.skillType == (int)ManagerSkillType.ACCELERATE)
                    {
                        view.skillBtn.image.sprite = view.sprites[(int)SpriteSign.ACCELERATE_SKILL];
                    }
                    else
                    {
                        view.skillBtn.image.sprite = view.sprites[(int)SpriteSign.DISCONT_SKILL];
                    }
                }
            }
        }
    }

    void SetStatus(int status)
    {
        animator.SetInteger(MANAGER_ANIMATOR_SIGN, status);
    }

    /// <summary>
    /// 倒计时的Tick方法，以每秒为单位，
    /// 执行一次此方法，每秒回传一次需要的参数
    /// </summary>
    /// <param name="type">计时器类型</param>
    /// <param name="remainTime">剩余时间</param>
    void OnTick(int type, int remainTime)
    {
        // The fitter is laid out right after the text changes so its width matches the new time
        // string.
        view.countDownText.text = TimeUtils.getTime(remainTime);
        view.countDownText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
