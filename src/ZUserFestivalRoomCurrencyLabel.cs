/*
 * Shows the currency of the festival tied to the player's current room. UpdateTextUi runs on
 * Start. If a current room maps to a festival id, it subscribes to FestivalCurrency changes and
 * syncs that festival's count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserFestivalRoomCurrencyLabel : ZUserResLabel
{
	private Text label;
	private bool _isInit;

	private void Start ()
	{
		label = GetComponent<Text> ();

		UpdateTextUi ();
	}

	public void UpdateTextUi ()
	{
		if (label != null)
		{
			Init ();
			FennoDorEventComponent evtComp = GetEventComp ();
			ZOwnedHousesData _ownedhouseData = Singleton<FennoDorRuntime>.Instance.UserData.ownedHouses;
			// A null ownedHouses, currentHouse or currentRoom leaves the label without a listener,
			// and so does an empty festival id.
			bool _houseIsRight = (_ownedhouseData != null) && (_ownedhouseData.currentHouse != null) && (_ownedhouseData.currentHouse.currentRoom != null);

			if (_houseIsRight )
			{
				var festivalId = ZFestivalHelper.GetFestivalIdForRoomId (_ownedhouseData.currentHouse.currentRoom.id);
				if (!string.IsNullOrEmpty (festivalId))
				{
					_isInit = true;
					evtComp.Listen<UserDataProps.FestivalCurrency> (evt =>
					{
						Sync (label, ZFestivalHelper.GetFestivalCurrencyCountForId (festivalId));
					});
					if (_hasInitValue)
					{
						Sync (label, _initValue);
					}
				}
			}
		}
	}

	protected override ZUserData.ItemType GetItemType ()
	{
		return ZUserData.ItemType.FESTIVAL_CURRENCY;
	}

	public override void OnRunLabelSyncAnim ()
	{
		base.OnRunLabelSyncAnim ();
	}
}
