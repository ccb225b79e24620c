/*
 * Halloween update reward dialog that shows a fixed "x 1000" coin text and, on close, sends a coin
 * reward event tagged "update_reward" before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;
using GameEvents;

public class ZMainVersionUpdateHalloweenDialog : FennoDorDialogBase {

    public Text txtCoin;

    public void Start()
    {
        txtCoin.text = "x 1000";

    }

    public override void OnClose()
    {
        FennoDorEvent evt = FennoDorEvent.Create<UserAddItemWithAnim>(ZUserData.ItemType.COIN, 0, "update_reward", Vector3.zero);
        GetEventComp().Send(evt);
        base.OnClose();
    }
}
