/*
 * On Awake, wires the assigned button to open the dialog registered as PROMOTE_DIALOG through
 * DialogFactory.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 此脚本挂载在打开势不可挡得弹窗按钮上
/// 
/// 脚本功能： 打开势不可当 弹窗
/// </summary>
public class OpenPromoteDialog : MonoBehaviour {

    public Button OpenPromote;

    private void Awake()
    {
        OpenPromote.onClick.AddListener(ShowPromoteDialog);
    }

    public void ShowPromoteDialog()
    {
        DialogFactory.Instance.ShowDialog("PROMOTE_DIALOG");
    }

}
