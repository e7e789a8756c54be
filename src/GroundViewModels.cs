/*
 * Shows the ground warehouse coin total from update messages and switches its indicator lights:
 * red when the total is zero, green otherwise.
 */
using System;
using BFF;
using UnityEngine;

/// <summary>
/// 地面仓库视图和逻辑连接
/// </summary>
public class GroundViewModels : MonoBehaviour
{
    private GroundView groundView;
    private Messenger messenger;
    
    private void Awake()
    {
        groundView = GameObject.Find("GroundWarehourse").GetComponent<GroundView>();
        var context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        messenger.Subscribe<BigDecimal>("msg.ground.view.update", UpdateGroundView);
    }
    
    private void Start()
    {
        // Both lights start hidden, so neither shows until the first update message arrives.
        groundView.red.SetActive(false);
        groundView.green.SetActive(false);
    }

    private void UpdateGroundView(BigDecimal groundCoins)
    {
        groundView.text.SetText(groundCoins.ToString());
        groundView.text.GetComponent<UnityEngine.UI.ContentSizeFitter>().SetLayoutHorizontal();
        ControllerLight(groundCoins);
    }

    private void ControllerLight(BigDecimal groundCoins)
    {
        // Compares the BigDecimal against an int: a total of 0 lights red, and any other value,
        // including a negative one, lights green.
        if (groundCoins == 0)
        {
            groundView.red.SetActive(true);
            groundView.green.SetActive(false);
            return;
        }
        groundView.red.SetActive(false);
        groundView.green.SetActive(true);
    }
}
