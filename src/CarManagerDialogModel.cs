using UnityEngine;

/// <summary>
/// 车管理器弹窗控制器
/// </summary>
public class CarManagerDialogModel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
