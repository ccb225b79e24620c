/*
 * Shows the Facebook login gem reward, read from the first game config entry. Closing marks the
 * user as bound to Facebook and sends an animated gem grant tagged "fb_login".
 */
using UnityEngine;
using UnityEngine.UI;


public class ZFacebookRewardDialog : FennoDorDialogBase
{
public Text rewardLabel;

public GameObject flyOrigin;


long coinCount;
bool _closed;
public void OnOK()
{
    OnClose();
}

public override void OnClose()
{
    // The _closed flag makes any later close a no-op, so the gems are granted at most once per
    // dialog even when OnOK and other paths both close it.
    if (_closed)
        return;

    _closed = true;
	
	base.OnClose();
	Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb = true;
	// 发飞行奖励弹框事件
	var eventComp = GetEventComp();
	eventComp.Send(GameEvents.UserAddItemWithAnim.Create(
		ZUserData.ItemType.GEM,
		ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward,
		"fb_login",
		default(Vector3)
		)
		);

}

void Start()
{
	// 初始化
	coinCount = ZTableManager.Instance.GetGameConfig().entries[0].FbGemReward;
	_closed = false;
	rewardLabel.text = GameUtils.ToLocalizedString(coinCount, "F0");
}
}
