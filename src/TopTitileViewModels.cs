/*
 * Connects the top bar view on this object to the messenger: coin, super-coin and idle-income
 * messages rewrite its texts, and the setting button opens the settings dialog through
 * DialogFactory.
 */
using System;
using BFF;
using UnityEngine;

/// <summary>
/// 顶层菜单和逻辑连接
/// </summary>
public class TopTitileViewModels : MonoBehaviour
{
    private TopTitleView view;
    private Messenger messenger;
    
    private void Awake()
    {
        var context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        view = gameObject.GetComponent<TopTitleView>();
        view.setting.onClick.AddListener(Setting);
        
        //更新金币文本
        messenger.Subscribe<BigDecimal>("msg.top.coin.view.update", UpdateCoins);
        //更新超级金币文本
        messenger.Subscribe<long>("msg.top.supercoin.view.update", UpdateSuperCoins);
        //更新挂机收入速率
        messenger.Subscribe<BigDecimal>("msg.top.idleincome.view.update", UpdateIdleIncome);
    }

    private void Start()
    {
    }

    private void UpdateIdleIncome(BigDecimal idleIncome)
    {
        // Idle income shows as a per-second rate, e.g. 150 becomes "150/秒"; unlike the other
        // panels, no fitter refresh follows.
        view.idleCoins.text = idleIncome + "/秒";
    }

    /// <summary>
    /// 更新超金币文本
    /// </summary>
    /// <param name="superCoins"></param>
    private void UpdateSuperCoins(long superCoins)
    {
        // Super coins arrive as a long rather than a BigDecimal and are shown without formatting,
        // e.g. 42 shows as "42".
        view.cash.text = superCoins.ToString();
    }

    /// <summary>
    /// 更新金币文本
    /// </summary>
    /// <param name="coins"></param>
    private void UpdateCoins(BigDecimal coins)
    {
        view.coin.text = coins.ToString();
    }

    /// <summary>
    /// 显示设置面板
    /// </summary>
    private void Setting()
    {
        DialogFactory.Instance.ShowDialog("SETTING_DIALOG");
    }
}
