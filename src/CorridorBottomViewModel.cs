/*
 * Drives the panel under the lowest corridor. Over the messenger it takes the initial corridor
 * list, each added corridor and each new pair of prices. It moves itself down one corridor height
 * per corridor so it stays below the stack. Its two purchase buttons become mine requests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CorridorBottomViewModel : AbstractViewModel
{
    private CorridorBottomView view;
    

    protected override void Setup()
    {
        view = gameObject.GetComponent<CorridorBottomView>();
        messenger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitView);
        messenger.Subscribe<CorridorData>("msg.corridors.add.corridor", Addmine);
        messenger.Subscribe<LongAndBigDecimal>("msg.corridors.bottom.ui", UpdateView);
    }

    /// <summary>
    /// The corridor data is not used; every added corridor just pushes the panel down by one
    /// height.
    /// </summary>
    private void Addmine(CorridorData msg)
    {
        MoveDown();
    }

    protected override void OnStart()
    {
        view.useCashBtn.onClick.AddListener(UseCashClick);
        view.useCoinBtn.onClick.AddListener(UseCoinClick);
    }

    private void UseCashClick()
    {
        // The boolean tells the receiver which button was used: false for the cash button, true
        // for the coin button.
        messenger.Post("msg.request.mine", false);
    }

    private void UseCoinClick()
    {
        messenger.Post("msg.request.mine", true);
    }

    private void MoveDown()
    {
        Vector3 p = transform.localPosition;
        p.y -= CorridorsFactory.CORRIDORS_HEIGHT;
        transform.localPosition = p;
    }

    /// <summary>
    /// Moves the panel down by the full stack at once, for example three corridors give three
    /// heights. Later additions move it one height at a time through MoveDown.
    /// </summary>
    private void InitView(IReadOnlyList<CorridorData> datas) 
    {
        Vector3 p = transform.localPosition;
        p.y -= CorridorsFactory.CORRIDORS_HEIGHT * datas.Count;
        transform.localPosition = p;
    }

    private void UpdateView(LongAndBigDecimal msg) 
    {
        view.costCash.text = msg.Data1.ToString();
        view.costCoins.text = msg.Data2.ToString();
        // Forces each label's ContentSizeFitter to resize right away so the width matches the new
        // number.
        view.costCash.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        view.costCoins.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }
}
