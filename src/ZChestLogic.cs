/*
 * Handles chest events: a level change refreshes the current level chest, a gem purchase charges
 * the chest's price before the pick-all flow, and a claim grants the picked rewards. The current
 * level chest id lives in user data. RefreshCurrentLevelChest copies it into _currentLevelChestId
 * and writes it back when it starts the chain. Opening the current level chest advances the chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZChestLogic : ZLogicBase {
	private int _currentLevelChestId = -1;
	
	/// <summary>
	/// Reading this property refreshes from user data first, so it can also start the chest chain
	/// as a side effect.
	/// </summary>
	public int CurrentLevelChestId {
		get {
			RefreshCurrentLevelChest();
			return _currentLevelChestId;
		}
	}
	
	private void Start() {
		RefreshCurrentLevelChest();
	}
	
	protected override void registerEvents() {
		var ec = GetEventComp();
		ec.Listen<UserDataProps.Level>((evt) => {
			RefreshCurrentLevelChest();
		});
		
		ec.Listen<GameEvents.PickAllChestByGem>((evt) => {
			ZChestConfig chestObj = ZChestConfig.CreateChestConfig(evt.chestType, evt.chestId);
			// The gem price comes from the chest table. DoPickAll and the gem fly animation are
			// sent only if the callback reports success. The slot string tags the spend as
			// level_chest for any non-challenge type.
			ec.Send(GameEvents.UserCheckAndCostItem.Create(ZUserData.ItemType.GEM, chestObj.GetAllNeedGem,
				(succcess) =>
				{
					if (succcess == false) {return;}
					ec.Send(GameEvents.DoPickAll.Create("gem"));
					ec.Send(GameEvents.FlyUserResourceAnim.Create(2, evt.fromPos, chestObj.GetAllNeedGem,
						() => {}, true));
				}, evt.chestType != ZChestType.CHALLENGE ? "level_chest": "challenge_chest"));
			
		});

		ec.Listen<GameEvents.ClaimChest>((evt) => {
			if (evt.chestType == ZChestType.LEVEL) {
				OpenCurrentLevelChest(evt.chestId, evt.pickedRewards);
			} else {// challenge 
				OpenChallengeChest(evt.chestId, evt.pickedRewards);
			}

		});
	}
	
	public bool IsLevelChestUnlocked() {
		int currentLv = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
		ZTableGameConfig.Entry gameCfg = Singleton<FennoDorRuntime>.Instance.GameConfig;
		
		return currentLv >= gameCfg.LevelChestUnlockLv;
	}
	
	/// <summary>
	/// Example: if user data holds -1 and the player level is at or above LevelChestUnlockLv, the
	/// chain starts at chest 1, which is saved and announced through NotifyDataChange. Below the
	/// unlock level the id stays -1.
	/// </summary>
	public void RefreshCurrentLevelChest() {
		_currentLevelChestId = Singleton<FennoDorRuntime>.Instance.userData.currentLevelChestId;
		if (_currentLevelChestId == -1 && IsLevelChestUnlocked()) {
			_currentLevelChestId = 1;
			Singleton<FennoDorRuntime>.Instance.userData.currentLevelChestId = 1;
			Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
		}
	}
	
	public ZTableLevelChest.Entry TryToGetLevelChest(int id) {
		return ZTableManager.Instance.GetLevelChestByID(id);
	}
	
	/// <summary>
	/// Uses the cached id without refreshing. It returns -1 when there is no current chest or the
	/// player already meets its NeedLevel, and otherwise the level still needed; for example, level
	/// 7 against NeedLevel 10 gives 10. An id missing from the table gives the max level plus 5.
	/// </summary>
	public int LevelToOpenCurrentLevelChest() {
		if (_currentLevelChestId == -1) {
			return -1;
		}

		var chestCfg = TryToGetLevelChest(_currentLevelChestId);
		if (chestCfg == null) {
			return FennoDorTableTools.GetMaxLevel() + 5;
		}
		
		var curLv = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
		if (curLv >= chestCfg.NeedLevel) {
			return -1;
		}
		
		return chestCfg.NeedLevel;
		
	}
	
	/// <summary>
	/// Gems are added with the last flag true. Any other item type first sends UserResSyncPause for
	/// that type and is then added with the flag false. All rewards are tagged level_chest,
	/// challenge chests included.
	/// </summary>
	private void ClaimChestReward(Dictionary<int, int> pickedRewards) {
		foreach (KeyValuePair<int, int> kv in pickedRewards) {
			Debug.LogWarning("Do picked here, item " + kv.Key + ", count " + kv.Value);
			var itemCfg = ZTableManager.Instance.GetItemByID(kv.Key);
			var type = ZUserDataUtils.GetSubType(itemCfg);
			if (type == ZUserData.ItemType.GEM) {
				GetEventComp().Send(GameEvents.UserAddItem.Create(kv.Key, kv.Value, "level_chest", true));
			} else {
				GetEventComp().Send(GameEvents.UserResSyncPause.Create(type));
				GetEventComp().Send(GameEvents.UserAddItem.Create(kv.Key, kv.Value, "level_chest", false));
			}

		}
	}
	
	private void OpenCurrentLevelChest(int openedChestId, Dictionary<int, int> pickedRewards) {
		RefreshCurrentLevelChest();
		
		if (_currentLevelChestId == -1) { // ignore
			return;
		}

		// Only opening the current chest advances the chain to its NextChestId; rewards are still
		// granted when a different chest id is opened.
		if (openedChestId == _currentLevelChestId) {
			var chestCfg = TryToGetLevelChest(_currentLevelChestId);
			if (chestCfg == null) { // ignore
				return;
			}
			
			_currentLevelChestId = chestCfg.NextChestId;
			Singleton<FennoDorRuntime>.Instance.userData.currentLevelChestId = _currentLevelChestId;
		}
		
		ClaimChestReward(pickedRewards);
		
		Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
		
		var ec = GetEventComp();
		ec.Send(FennoDorEventBase<GameEvents.ChestStatusUpdated>.Create());
	}
	
	private void OpenChallengeChest(int openedChestId, Dictionary<int, int> pickedRewards) {
		ClaimChestReward(pickedRewards);
		GetEventComp().Send(GameEvents.ChallengeChestOpened.Create(openedChestId));
	}
	
	/// <summary>
	/// Treats the first three weights as cumulative bands. Example: weights 2, 3 and 5 sum to 10,
	/// so f0 is 0.2 and f1 is 0.5; r below 0.2 returns slot 0, r below 0.5 returns slot 1, and
	/// anything else returns slot 2.
	/// </summary>
	public int PickOneRewardFromChest(int chestId) {
		var chestCfg = ZTableManager.Instance.GetLevelChestByID(chestId);

		int weightSum = 0;
		for (int i = 0; i < 3; i++) {
			weightSum += chestCfg.GetItemWeightByIndex(i);
		}

		float f0 = (float)chestCfg.GetItemWeightByIndex(0) / weightSum;
		float f1 = 1 - (float) chestCfg.GetItemWeightByIndex(2) / weightSum;
		
		var r = UnityEngine.Random.Range(0f, 1f);
		if (r < f0) {
			return 0;
		}
		if (r < f1) {
			return 1;
		}
		return 2;
	}

}
