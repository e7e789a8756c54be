/*
 * Creates dialogs from Resources prefabs on demand and keeps each one in its own field so that
 * later requests can reuse it. Awake publishes this component through Instance, takes the
 * Messenger from the context on its GameObject and subscribes to the idle-income response; Start
 * then posts the matching request. ShowDialog picks a parent and dispatches by name to a private
 * builder. Each builder instantiates the prefab, shares the context with it, attaches view-model
 * components and calls Open on its DialogController.
 */
using UnityEngine;
using BFF;

public class DialogFactory : MonoBehaviour
{
    public const string MANAGER_DIALOG_NAME = "MANAGER_DIALOG";
    public const string IDLEINCOME_DIALOG_NAME = "IDLEINCOME_DIALOG";
    public const string DOUBLE_IDLEINCOME_DIALOG_NAME = "DOUBLE_IDLEINCOME_DIALOG";
    public const string PROMOTE_DIALOG_NAME = "PROMOTE_DIALOG";
    public const string SETTING_DIALOG_NAME = "SETTING_DIALOG";
    /// <summary>
    /// These negative values reach ManagerDialogModel.DialogType through ShowDialog; the
    /// single-argument overload passes 0 instead.
    /// </summary>
    public const int DIALOG_TYPE_ELEVATOR = -1;
    public const int DIALOG_TYPE_CAR = -2;

    /// <summary>
    /// Every Awake overwrites this field, so Instance points at the most recently awakened factory.
    /// </summary>
    private static DialogFactory _instance;
    private GameObject defaultParent;
    Context context;
    Messenger messenger;
    GameObject managerDialog;
    GameObject IncomeDialog;
    GameObject DoubleIdleDialog;
    GameObject PromoteDialog;
    GameObject settingDialog;
    GameObject toast;

    public static DialogFactory Instance { get { return _instance; } }
    void Awake()
    {
        _instance = this; //显示创建
        // GetContext reads a context set on this GameObject before the component was added.
        // GameSceneController.CreateDialogFactory sets the context before AddComponent, so it is
        // present when Awake runs.
        context = this.gameObject.GetContext();
        messenger = context.Get<Messenger>();
        // Subscribing here, before Start posts the request, registers the handler ahead of the
        // first request.
        messenger.Subscribe<BigDecimal>("msg.coincenter.respone.idleincome", GetIdleCoins);
    }

    // Start is called before the first frame update
    void Start()
    {
        messenger.Post("msg.coincenter.request.idleincome"); //挂机收益计时
    }
    public void ShowDialog(string dialogName)
    {
        ShowDialog(dialogName, null, 0);
    }

    public void ShowDialog(string dialogName, int dialogType)
    {
        ShowDialog(dialogName, null, dialogType);
    }

    public void ShowDialog(string dialogName, GameObject parent, int dialogType)
    {
        if (parent == null)
        {
            // The UICanvas lookup runs once and is cached. A parent given by the caller skips the
            // lookup.
            if (defaultParent == null)
            {
                defaultParent = GameObject.Find("UICanvas");
            }
            parent = defaultParent;
        }

        // A name that matches none of the constants falls through every check, and nothing is
        // shown.
        if (dialogName == MANAGER_DIALOG_NAME)
        {
            string prefab_path_name = "Dialog/ManagerDialog/ManagerDialog";
            ShowManagerDialog(prefab_path_name, parent, dialogType);
        }

        if (dialogName == IDLEINCOME_DIALOG_NAME)
        {
            string prefab_path_name = "Dialog/IdleIncomeDialog";
            ShowIdleIncomeDialog(prefab_path_name, parent);
        }

        if (dialogName == PROMOTE_DIALOG_NAME)
        {
            string prefab_path_name = "Dialog/PromoteDialog";
            ShowPromoteDialog(prefab_path_name, parent);
        }

        if (dialogName == SETTING_DIALOG_NAME)
        {
            string prefab_path_name = "Dialog/SettingDialog";
            ShowSettingDialog(prefab_path_name, parent);
        }
        if (dialogName == DOUBLE_IDLEINCOME_DIALOG_NAME)
        {
            string prefab_path_name = "Dialog/DoubleIdleIncomeDialog";
            ShowDoubleIdleIncomeDialog(prefab_path_name, parent);
        }

    }


    private void ShowManagerDialog(string dialogPath, GameObject parent, int dialogType)
    {
        // The dialog is built and opened only while the field is empty, so a request while it
        // exists does nothing. dialogType reaches the model only at creation.
        if (managerDialog == null)
        {
            managerDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            managerDialog.SetContext(context);
            managerDialog.AddComponent<ManagerDialogModel>().DialogType = dialogType;
            managerDialog.AddComponent<ManagerDialogViewModel>();
            managerDialog.GetComponent<DialogController>().Open();
        }
    }

    private void ShowIdleIncomeDialog(string dialogPath, GameObject parent)
    {
        if (IncomeDialog == null)
        {
            IncomeDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            IncomeDialog.SetContext(context);
            IncomeDialog.AddComponent<IdleIncomeDialogViewModel>();
        }
        // Open runs on every call here, so an existing instance is reopened.
        IncomeDialog.GetComponent<DialogController>().Open();
    }

    private void ShowDoubleIdleIncomeDialog(string dialogPath, GameObject parent)
    {
        if (DoubleIdleDialog == null)
        {
            DoubleIdleDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            DoubleIdleDialog.SetContext(context);
            DoubleIdleDialog.AddComponent<DoubleIdleIncomeViewModel>();
        }
        DoubleIdleDialog.GetComponent<DialogController>().Open();
    }

    void GetIdleCoins(BigDecimal idleCoins)
    {
        // The first response only sets the flag and shows nothing; every later response shows the
        // dialog. ShowDialog runs first so that IncomeDialog is assigned before its view model
        // receives the coins.
        if (PlayerPrefsUtil.GetBool("msg.game.idleIncome.first.agree.privacy"))
        {
            ShowDialog(IDLEINCOME_DIALOG_NAME);
            IncomeDialog.GetComponent<IdleIncomeDialogViewModel>().GetIdleCoins(idleCoins);
        }
        else
        {
            PlayerPrefsUtil.SetBool("msg.game.idleIncome.first.agree.privacy", true);
        }
    }

    private void ShowPromoteDialog(string dialogPath, GameObject parent)
    {
        if (PromoteDialog == null)
        {
            PromoteDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            PromoteDialog.SetContext(context);
            PromoteDialog.AddComponent<PromoteDialogViewModel>();
            PromoteDialog.GetComponent<DialogController>().Open();
        }
    }

    private void ShowSettingDialog(string dialogPath, GameObject parent)
    {
        if (settingDialog == null)
        {
            settingDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            settingDialog.SetContext(context);
            settingDialog.AddComponent<SettingDialogViewModel>();
            settingDialog.GetComponent<DialogController>().Open();
        }
    }

    public void ShowToast(string toastText, float showTime = 1.5f)
    {
        // A toast is created only while the field is empty. Unity's equality treats a destroyed
        // object as null, so once the old toast is destroyed a new one can be made.
        if (toast == null)
        {
            toast = Instantiate(Resources.Load("Dialog/Toast"), GameObject.Find("UICanvas").transform) as GameObject;
            toast.GetComponent<ToastController>().ShowToast(toastText, showTime);
        }
    }
}
