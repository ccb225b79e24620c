/*
 * Declares event payloads for chest and item actions; each static factory calls the base class's
 * parameterless Create and then copies its arguments into public fields, so handlers read them
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents {
	public class PickAllChestByGem : FennoDorEventBase<PickAllChestByGem> {
		public ZChestType chestType;
		public int chestId;
		public Vector3 fromPos;

		public static PickAllChestByGem Create(ZChestType chestType, int chestId, Vector3 fromPos) {
			var res = Create();
			res.chestType = chestType;
			res.chestId = chestId;
			res.fromPos = fromPos;
			return res;
		}
	}

	public class UserCheckAndCostItem : FennoDorEventBase<UserCheckAndCostItem> {
		public ZUserData.ItemType itemType;
		public String subType = null;
		public int count;
		public Action<bool> callback;
		public string slot;
		
		/// <summary>
		/// Looks the id up in the item table, which must hold it because the config is
		/// dereferenced. The item type comes from ZUserDataUtils.GetSubType and subType from the
		/// config's Type; the id itself is not stored.
		/// </summary>
		public static UserCheckAndCostItem Create(int itemId, int count, System.Action<bool> callback, string slot) {
			var itemCfg = ZTableManager.Instance.GetItemByID(itemId);
			var type = ZUserDataUtils.GetSubType(itemCfg);
			var obj = Create(type, count, callback, slot);
			obj.subType = itemCfg.Type;
			return obj;
		}

		public static UserCheckAndCostItem Create(ZUserData.ItemType itemType, int count,
				System.Action<bool> callback, string slot = "") {
			var res = Create();
			res.itemType = itemType;
			res.count = count;
			res.callback = callback;
			res.slot = slot;
			return res;
		}
	}
	
	public class ClaimChest : FennoDorEventBase<ClaimChest> {
		public ZChestType chestType;
		public int chestId;
		/// <summary>
		/// Maps item id to count for the picked rewards; ZChestLogic iterates it to grant each
		/// item.
		/// </summary>
		public Dictionary<int, int> pickedRewards;
		public static ClaimChest Create(ZChestType chestType, int chestId, Dictionary<int, int> pickedRewards) {
			var res = Create();
			res.chestType = chestType;
			res.chestId = chestId;
			res.pickedRewards = pickedRewards;
			return res;
		}
	}
}
