/*
 * Fills the beauty-value dialog for the current room, showing either a completed panel or a
 * progress panel toward the beauty the next room needs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZMainBeautyDetailDialog : FennoDorDialogBase
{
	[Serializable]
	public class NextRoomLocked
	{
		public GameObject root;

		public Image progressBar;

		public Text beautyDesc;
	}

	[Serializable]
	public class NextRoomUnlocked
	{
		public GameObject root;

		public Text beautyDesc;

		public Image icon;

		public Image decoratedIcon;
	}

	public NextRoomLocked locked;

	public NextRoomUnlocked unlocked;

	public Text descText;

	public void Init()
	{
		ZOwnedHousesData ownedHouses = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses;
		ZRoomData currentRoom = ownedHouses.currentHouse.currentRoom;
		// The completed panel shows when beauty suffices or the room is the last one, so the
		// progress branch never runs for the last room.
		bool flag = currentRoom.IsBeautyEnough || ownedHouses.isRoomTheLastOne(currentRoom.entry);
		locked.root.SetActive(!flag);
		unlocked.root.SetActive(flag);
		int beautyValue = currentRoom.beautyValue;
		// The default description is set first and replaced only for a decorated room.
		ZLocalizeLabel.SetText(this.descText, "TID_UI_BEAUTY_VALUE_DESC");
		if (flag)
		{
			unlocked.beautyDesc.text = beautyValue.ToString();
			// Icon states are reset here before the decorated check, so a reused dialog never
			// keeps the decorated icon from an earlier call.
			unlocked.icon.gameObject.SetActive(true);
			unlocked.decoratedIcon.gameObject.SetActive(false);
			if (currentRoom.decorated)
			{
				unlocked.icon.gameObject.SetActive(false);
				unlocked.decoratedIcon.gameObject.SetActive(true);
				ZLocalizeLabel.SetText(this.descText, "TID_UI_BEAUTY_VALUE_DESC_ALL_UNLOCKED");
			}
		}
		else
		{
			int beautyNextRoom = currentRoom.entry.BeautyNextRoom;
			// Float division gives the fill fraction, e.g. a value of 30 against 120 fills a
			// quarter of the bar.
			float num = (float)beautyValue / (float)beautyNextRoom;
			locked.beautyDesc.text = $"{beautyValue} / {beautyNextRoom}";
			locked.progressBar.fillAmount = num;
		}
	}
}
