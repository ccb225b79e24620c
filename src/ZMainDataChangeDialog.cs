/*
 * Shows the local and server copies of the user's progress side by side and lets the user keep one
 * of them. Init stores both copies and writes level, gems, coins, newest house, newest room and
 * beauty value into the matching labels. Choosing a side opens a confirm dialog. OnConfirmCallback
 * then tells the account manager which record to use and closes this dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainDataChangeDialog : FennoDorDialogBase
{
	public Text txtLevelLocal;
	public Text txtGemLocal;
	public Text txtCoinLocal;
	public Text txtHouseLocal;
	public Text txtRoomLocal;
	public Text txtBeautyLocal;

	public Text txtLevelSvr;
	public Text txtGemSvr;
	public Text txtCoinSvr;
	public Text txtHouseSvr;
	public Text txtRoomSvr;
	public Text txtBeautySvr;

	private ZUserData _localData;
	private ZUserData _serverData;

	/// <summary>
	/// Init must run before OnChooseServer or OnChooseLocal, because those methods read the stored
	/// copies. Each data object needs a non-null ownedHouses with newestHouse and newestRoom set,
	/// since their entry titles are read directly.
	/// </summary>
	public void Init(ZUserData localData, ZUserData serverData)
	{
		_localData = localData;
		_serverData = serverData;

		txtLevelLocal.text = localData.GetLevel().ToString();
		txtGemLocal.text = localData.GetGems().ToString();
		txtCoinLocal.text = localData.GetCoins().ToString();

		// House and room names go through ZLocalizeLabel because Title is a localization key,
		// while the numeric values are written as plain text.
		ZLocalizeLabel.SetText(txtHouseLocal, localData.ownedHouses.newestHouse.entry.Title);
		ZLocalizeLabel.SetText(txtRoomLocal, localData.ownedHouses.newestRoom.entry.Title);
		txtBeautyLocal.text = localData.ownedHouses.beautyValue.ToString();

		txtLevelSvr.text = serverData.GetLevel().ToString();
		txtGemSvr.text = serverData.GetGems().ToString();
		txtCoinSvr.text = serverData.GetCoins().ToString();

		ZLocalizeLabel.SetText(txtHouseSvr, serverData.ownedHouses.newestHouse.entry.Title);
		ZLocalizeLabel.SetText(txtRoomSvr, serverData.ownedHouses.newestRoom.entry.Title);
		txtBeautySvr.text = serverData.ownedHouses.beautyValue.ToString();
	}

	/// <summary>
	/// Passes false with the server copy. OnChooseLocal passes true with the local copy, and these
	/// values match the isLocal branches in OnConfirmCallback.
	/// </summary>
	public void OnChooseServer()
	{
		var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Data_Confirm_Dialog") as ZMainDataConfirmDialog;
		dialog.Init(_serverData, false, OnConfirmCallback);
		ZLocalizeLabel.SetText(dialog.txtContent, "TID_CODE_DATE_CHOOSE");
	}

	public void OnChooseLocal()
	{
		var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Data_Confirm_Dialog") as ZMainDataConfirmDialog;
		dialog.Init(_localData, true, OnConfirmCallback);
		ZLocalizeLabel.SetText(dialog.txtContent, "TID_CODE_DATE_CHOOSE");
	}

	/// <summary>
	/// For example, isLocal true sends UseLocal to ProcessUserChoice. The merge choice is recorded
	/// before OnClose closes this dialog.
	/// </summary>
	void OnConfirmCallback(bool isLocal)
	{
		if (isLocal)
		{
			Singleton<ZAccountManager>.Instance.ProcessUserChoice(ZUserVersionMap.RecordMergeResult.UseLocal);
		}
		else
		{
			Singleton<ZAccountManager>.Instance.ProcessUserChoice(ZUserVersionMap.RecordMergeResult.UseServer);
		}

		OnClose();
	}
}
