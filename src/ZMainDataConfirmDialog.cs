/*
 * Dialog that shows either the local or the server copy of a user's main progress, not both. Init
 * switches between the goLocal and goSvr panels and fills the matching text fields from a
 * ZUserData. It stores the callbacks and remembers which side it shows. OnConfirm and OnCancel
 * then report the choice and close the dialog.
 */
using ZJson;
using TaldaVel;
using GameEvents;
using System;

public class ZMainDataConfirmDialog : FennoDorDialogBase
{
	public UnityEngine.UI.Text txtLevelLocal;
	public UnityEngine.UI.Text txtGemLocal;
	public UnityEngine.UI.Text txtCoinLocal;
	public UnityEngine.UI.Text txtHouseLocal;
	public UnityEngine.UI.Text txtRoomLocal;
	public UnityEngine.UI.Text txtBeautyLocal;
	public UnityEngine.UI.Text txtLevelServer;
	public UnityEngine.UI.Text txtGemServer;
	public UnityEngine.UI.Text txtCoinServer;
	public UnityEngine.UI.Text txtHouseServer;
	public UnityEngine.UI.Text txtRoomServer;
	public UnityEngine.UI.Text txtBeautyServer;
	public UnityEngine.UI.Text txtContent;
	public UnityEngine.GameObject goLocal;
	public UnityEngine.GameObject goSvr;

	/// <summary>
	/// Set by Init and passed to confirmHdl, so the callback learns whether the confirmed data was
	/// the local or the server copy.
	/// </summary>
	private bool _isLocal = false;
	public Action<bool> confirmHdl;
	public Action cancelHdl;

	/// <summary>
	/// Call before showing the dialog. Only one panel and its text fields are filled.
	/// </summary>
	public void Init(ZUserData data, bool isLocal, Action<bool> confirmCallback = null, Action cancelCallback = null)
	{
		_isLocal = isLocal;
		goLocal.SetActive(isLocal);
		goSvr.SetActive(!isLocal);
		confirmHdl = confirmCallback;
		cancelHdl = cancelCallback;
		// The local branch reads the house, room and beauty chain directly.
		if (isLocal)
		{
			txtLevelLocal.text = data.GetLevel().ToString();
			txtGemLocal.text = data.GetGems().ToString();
			txtCoinLocal.text = data.GetCoins().ToString();
			ZLocalizeLabel.SetText(txtHouseLocal, data.ownedHouses.newestHouse.entry.Title);
			ZLocalizeLabel.SetText(txtRoomLocal, data.ownedHouses.newestRoom.entry.Title);
			txtBeautyLocal.text = data.ownedHouses.beautyValue.ToString();
		}
		else
		{
			txtLevelServer.text = data.GetLevel().ToString();
			txtGemServer.text = data.GetGems().ToString();
			txtCoinServer.text = data.GetCoins().ToString();
			// Each link of the chain is checked. A missing house, room or entry shows an empty
			// label instead of a title.
			if (data.ownedHouses != null && data.ownedHouses.newestHouse != null && data.ownedHouses.newestHouse.entry != null)
			{
				ZLocalizeLabel.SetText(txtHouseServer, data.ownedHouses.newestHouse.entry.Title);
			}
			else
			{
				ZLocalizeLabel.SetText(txtHouseServer, string.Empty);
			}
			if (data.ownedHouses != null && data.ownedHouses.newestRoom != null && data.ownedHouses.newestRoom.entry != null)
			{
				ZLocalizeLabel.SetText(txtRoomServer, data.ownedHouses.newestRoom.entry.Title);
			}
			else
			{
				ZLocalizeLabel.SetText(txtRoomServer, string.Empty);
			}
			// Beauty is blank when the server data has no owned houses.
			if (data.ownedHouses != null)
			{
				txtBeautyServer.text = data.ownedHouses.beautyValue.ToString();
			}
			else
			{
				txtBeautyServer.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// The callback runs before OnClose, so it sees the dialog still open. With no handler set, the
	/// dialog just closes.
	/// </summary>
	public void OnConfirm()
	{
		if (confirmHdl != null)
		{
			confirmHdl(_isLocal);
		}
		OnClose();
	}

	/// <summary>
	/// Same order as OnConfirm. The cancel callback takes no argument.
	/// </summary>
	public void OnCancel()
	{
		if (cancelHdl != null)
		{
			cancelHdl();
		}
		
		OnClose();
	}
}
