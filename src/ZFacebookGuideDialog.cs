/*
 * Shows the Facebook gem reward, read from the first game config entry. OnGo sends a manual social
 * login event marked as coming from the guide, then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;



public class ZFacebookGuideDialog : FennoDorDialogBase
{
public Text txtFbCoinReward;


void Start()
{
    txtFbCoinReward.text = ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward.ToString();
}

public void OnGo()
{
	GetEventComp().Send(GameEvents.SocialManualLogin.Create(GameEvents.SocialManualLogin.FromWhere.guide));
    OnClose();
}
}
