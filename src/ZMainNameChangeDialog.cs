using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player types a new name. An empty name or one with a bad word (bad_words table) is refused
/// with a tip and the dialog stays; a good one becomes the user's name and counts as a change.
/// </summary>
public class ZMainNameChangeDialog : FennoDorDialogBase
{
	public InputField inputName;

	public void OnConfirm()
	{
		string name = this.inputName.text.Trim();
		if (name == string.Empty)
		{
			GameUtils.Prompt("TID_CODE_NAME_EMPTY");
			return;
		}
		if (FennoDorTableTools.IsNickNameBadWord(name))
		{
			GameUtils.Prompt("TID_CODE_NAME_BAD_WORD");
			return;
		}
		Singleton<FennoDorRuntime>.Instance.userData.UserChangedName(name);
		this.OnClose();
	}
}
