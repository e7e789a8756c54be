/*
 * Shows the elevator manager's pose, skill button and countdown from the current manager's end
 * times, and posts the manager's speed and discount effects for the elevator. Employ and fire
 * messages, the skill button and the countdown all lead into UpdateView. UpdateView picks one of
 * four states: no manager, skill running, cooling or ready. ChangeAnimatorStatus has to run before
 * UpdateView so that the pose fields UpdateView reads are set.
 */
using System;
using BFF;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ElevatorManagerViewModel : BaseManagerViewModel {
    private ElevatorManagerModel model;
    private Animator animator;
    private ManagerView view;
    private CountDownTimer countDownTimer;
    
    /// <summary>
    /// Runs ChangeManagerStatus once so the view matches an already saved manager, then again
    /// whenever an elevator manager is employed or fired.
    /// </summary>
    protected override void OnStart() {
        model = gameObject.GetComponent<ElevatorManagerModel>();
        view = gameObject.GetComponent<ManagerView>();
        animator = gameObject.GetComponent<Animator>();

        gameObject.GetComponent<Button>().onClick.AddListener(ShowDialog);
        view.skillBtn.onClick.AddListener(StartSkill);
        ChangeManagerStatus();

        messenger.Subscribe(
            "msg.game.employ.manager" + ManagerModel.MANAGER_TYPE_ELEVATOR, ChangeManagerStatus
        );
        messenger.Subscribe(
            "msg.game.fire.manager" + ManagerModel.MANAGER_TYPE_ELEVATOR, ChangeManagerStatus
        );
    }

    protected override void Setup() {

    }

    private void ShowDialog() {
        messenger.Post("msg.guid.add.elevator.manager");
        DialogFactory.Instance.ShowDialog("MANAGER_DIALOG", DialogFactory.DIALOG_TYPE_ELEVATOR);
    }

    /// <summary>
    /// After SkillBtnClick moves the end times forward, UpdateView finds the skill running. The
    /// pose fields from the last ChangeAnimatorStatus are reused.
    /// </summary>
    private void StartSkill() {
        model.SkillBtnClick();
        UpdateView();
    }

    void ChangeManagerStatus() {
        ChangeAnimatorStatus();
        UpdateView();
    }

    private void ChangeAnimatorStatus() {
        // With no manager only curOriginalStand changes, to the empty value; step keeps whatever
        // the last manager set.
        if (model.CurManager == null) {
            curOriginalStand = STATUS_EMPLY;
            return;
        }
        getManagerStatus(model.CurManager.imageId);
    }

    private void UpdateView() {
        ManagerData manager = model.CurManager;
        if (manager == null) {
            // Neutral effects for no manager: speed multiplier 1, discount 0 and haveManager
            // false.
            view.skillBtn.gameObject.SetActive(false);
            view.countDownContent.SetActive(false);
            SetStatus(STATUS_EMPLY);
            messenger.Post<float>("msg.manager.accelerate" + ManagerModel.MANAGER_TYPE_ELEVATOR, 1f);
            messenger.Post<float>("msg.manager.discount" + ManagerModel.MANAGER_TYPE_ELEVATOR, 0f);
            messenger.Post<bool>("msg.corridors.miner.haveManager" + ManagerModel.MANAGER_TYPE_ELEVATOR, false);
            return;
        }
        messenger.Post<bool>("msg.corridors.miner.haveManager" + ManagerModel.MANAGER_TYPE_ELEVATOR, true);
        // Skill running: the Animator gets the levelled pose, for example imageId 1 gives 18 + 6 =
        // 24. Only this skill's effect is posted, and the other effect is reset.
        if (DateTime.Now < manager.accelerateEndTime) {
            SetStatus(curOriginalStand + step);
            view.skillBtn.gameObject.SetActive(false);
            view.countDownContent.SetActive(true);
            if (manager.skillType == ManagerData.SKILL_ACCELERATE) {
                view.skillImage.sprite = view.sprites[(int)SpriteSign.CAR_ACCELERATE];
                messenger.Post<float>("msg.manager.discount" + ManagerModel.MANAGER_TYPE_ELEVATOR, 0f);
                messenger.Post<float>("msg.manager.accelerate" + ManagerModel.MANAGER_TYPE_ELEVATOR, manager.multiplySpeed);
            } else {
                view.skillImage.sprite = view.sprites[(int)SpriteSign.CAR_DISCONUT];
                messenger.Post<float>("msg.manager.accelerate" + ManagerModel.MANAGER_TYPE_ELEVATOR, 1f);
                messenger.Post<float>("msg.manager.discount" + ManagerModel.MANAGER_TYPE_ELEVATOR, manager.reduceCostPercent);
            }
            // Seconds left are rounded up, so 4.2 s gives 5. The old timer is cancelled first so
            // that only one countdown writes the text, and UpdateView is passed as the new timer's
            // last callback.
            int times = (int)Math.Ceiling((manager.accelerateEndTime - DateTime.Now).TotalSeconds);
            if(countDownTimer != null) {
                countDownTimer.Cancel();
            }
            countDownTimer = new CountDownTimer(1, times, OnTick, UpdateView);
        } else {
           
            // Both effects are reset once the skill has ended, whether the manager is cooling or
            // ready.
            messenger.Post<float>("msg.manager.accelerate" + ManagerModel.MANAGER_TYPE_ELEVATOR, 1f);
            messenger.Post<float>("msg.manager.discount" + ManagerModel.MANAGER_TYPE_ELEVATOR, 0f);
            if (DateTime.Now < manager.coolingEndTime) {
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(false);
                view.countDownContent.SetActive(true);
                if (manager.skillType == ManagerData.SKILL_ACCELERATE) {
                    view.skillImage.sprite = view.sprites[(int)SpriteSign.ACCELERATE_SKILLED];
                } else {
                    view.skillImage.sprite = view.sprites[(int)SpriteSign.DISCONT_SKILLED];
                }
                int times = (int)Math.Ceiling((manager.coolingEndTime - DateTime.Now).TotalSeconds);
                if(countDownTimer != null) {
                    countDownTimer.Cancel();
                }
                countDownTimer = new CountDownTimer(1, times, OnTick, UpdateView);
            } else {
                // Ready: the countdown is hidden and the skill button is shown with the icon for
                // this skill type.
                SetStatus(curOriginalStand);
                view.skillBtn.gameObject.SetActive(true);
                view.countDownContent.SetActive(false);
                if (manager.skillType == ManagerData.SKILL_ACCELERATE) {
                    view.skillBtn.image.sprite = view.sprites[(int)SpriteSign.ACCELERATE_SKILL];
                } else {
                    view.skillBtn.image.sprite = view.sprites[(int)SpriteSign.DISCONT_SKILL];
                }
            }
        }
    }

    private void SetStatus(int status) {
        animator.SetInteger(MANAGER_ANIMATOR_SIGN, status);
    }

    /// <summary>
    /// The ContentSizeFitter is laid out again right after the text changes so its width fits the
    /// new time string.
    /// </summary>
    private void OnTick(int type, int remainTime) {
        view.countDownText.text = TimeUtils.getTime(remainTime);
        view.countDownText.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

}
