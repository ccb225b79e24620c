/*
 * When a user-profile merge conflict event arrives, opens the data-change dialog and fills it with
 * the runtime's local user data and the account manager's server copy.
 */
using UnityEngine;

public class ZAccountLogic : ZLogicBase
{
	protected override void registerEvents()
	{
		FennoDorEventComponent comp = GetEventComp();

		comp.Listen<GameEvents.UserProfilesMergeConflict>((evt) => {
			// The cast uses as, so dialog is null if the pushed dialog is not a
			// ZMainDataChangeDialog.
			var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Data_Change_Dialog") as ZMainDataChangeDialog;
			dialog.Init(Singleton<FennoDorRuntime>.Instance.userData, Singleton<ZAccountManager>.Instance.userDataServer);
		});
	}
}
