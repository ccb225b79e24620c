/*
 * Helpers around user data. They map an item table entry's type text to ItemType, pick a random
 * player name in the current language, and give screen offsets for placing added items.
 */
using System;
using UnityEngine;
using GameEvents;

public static class ZUserDataUtils
{
	public static ZUserData.ItemType GetSubType(this ZTableItem.Entry entry)
	{
		var itemTypeStr = entry.Type;
		var subType = GameUtils.ParseEnum<ZUserData.ItemType>(itemTypeStr, true);

		// Whatever ParseEnum returns is checked with Enum.IsDefined. Any value not named in
		// ItemType becomes INVALID.
		if (Enum.IsDefined(typeof(ZUserData.ItemType), subType))
		{
			return subType;
		}
		else
		{
			return ZUserData.ItemType.INVALID;
		}
	}

	public static string GetRandomName(){
		var curLangStr = Singleton<ZLocalizationManager>.Instance.CurrentLang;
		var supportLangStrs = Enum.GetNames(typeof(ZTablePlayerName._ID));
		// The column name is built as ID_<language>_NAME. When the _ID enum has no such name, the
		// English column is used instead.
		var colStr = string.Format("ID_{0}_NAME", curLangStr);
		if (Array.IndexOf(supportLangStrs, colStr) < 0)
		{//看看是否有用那种语言的昵称，如果没有 说明没有列，则使用英语
			colStr = "ID_EN_NAME";
		}

		// The enum value for the column name is used as the index into each entry's strCol.
		int col = (int)Enum.Parse(typeof(ZTablePlayerName._ID), colStr);
		var playerNameEntries = ZTableManager.Instance.GetPlayerName().entries;
		var entry = playerNameEntries.RandomElement();
		// Returns an empty string when no entry is picked.
		if(entry == null) return string.Empty;
		Singleton<FennoDorRuntime>.Instance.GetEventComp().Send( GameEvents.DebugSetValue.Create("name col", col.ToString()) );
		var nameInEntry = entry.strCol[col];
		Debug.LogFormat("player name: {0}", nameInEntry);
		return nameInEntry;
	}

	private static readonly Vector3[] _offsets = new Vector3[]
	{
		new Vector3(0, 0, 0),
		GameUtils.RotationVecZ(4.712389f), 
		GameUtils.RotationVecZ(5.759587f),
		GameUtils.RotationVecZ(3.6651917f),
		GameUtils.RotationVecZ(6.806784f),
		GameUtils.RotationVecZ(2.6179938f),
		GameUtils.RotationVecZ(1.5707964f)
	};
	public static Vector3 GetAddItemPosOffset(int index)
	{
		float kY = 200f;
		// A negative or out-of-range index falls back to the first offset, which is zero, so the
		// result is the zero vector. The other offsets are scaled by 200.
		if (index >= _offsets.Length || index < 0)
		{
			return _offsets[0] * kY;
		}
		return _offsets[index] * kY;
	}
}
