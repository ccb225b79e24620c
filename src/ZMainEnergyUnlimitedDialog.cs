/*
 * Dialog that refreshes the unlimited-energy countdown every frame and, through OnGo, sends an
 * erase-prepare event for the player's level from the pop callback.
 */
using UnityEngine.UI;

public class ZMainEnergyUnlimitedDialog : FennoDorDialogBase
{
	public Text unlimitedEnergyRemainingTime;

	private void Update()
	{
		ZEnergyTimeFormatUtils.UpdateUnlimitedRemainTime(unlimitedEnergyRemainingTime);
	}

	public void OnGo()
	{
		Singleton<ZUIManager>.Instance.PopDialog(this, delegate
		{
			GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel()));
		});
	}
}
