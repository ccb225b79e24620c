/*
 * Drives the over-the-air resource update and decides the order in which bundles are downloaded.
 * It does this by listening for game events and asking the resource manager singleton to act. A
 * config event, or the default-config fallback, settles an OTA version and then sends
 * ResourceCheckResourceVersion. That handler checks the manifest and downloads the "table" bundle
 * first when it is pending. The bundle-done event from OnResourceUpdateChange then reloads the
 * tables and starts DownloadAllResources. The priority helpers share one decreasing counter, so
 * bundles pushed later get smaller values within their base than bundles pushed earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZResourceLogic : ZLogicBase
{
	/// <summary>
	/// Base values 100000 apart keep room, localization and other bundle priorities in separate
	/// bands, as long as the shared step stays above -100000.
	/// </summary>
	private enum PriorityBase
	{
		ROOM = 100000,

		LOCALIZE = 200000,

		OTHER = 300000,
	}

	/// <summary>
	/// Starts at 0 and is only ever decremented, once per SetPriorityToTop call, and never reset.
	/// </summary>
	private int _curPriorityStep;

	/// <summary>
	/// The repeating reachability check, replaced on each version check and stopped once all
	/// resources finish downloading.
	/// </summary>
	private ElsaDex.LoopedCallback _updatePerSecHdl;

	private const string CURRENT_OTA_VER_KEY = "CURRENT_OTA_VERSION";

	/// <summary>
	/// Stays -1 until a config event or the default-config fallback sets it.
	/// </summary>
	private int currentOtaVersion = -1;

	private int currentOtaSupportNativeVersion = -1;

	protected override void registerEvents()
	{
		FennoDorEventComponent eventComp = GetEventComp();

		eventComp.Listen<GameEvents.ResourceUseDefaultOtaConfig>(
			(GameEvents.ResourceUseDefaultOtaConfig e) =>
			{
				Debug.LogFormat("OTA Procedure >> login failed, user default ota config");
				UseDefaultOtaVersion();
			});

		eventComp.Listen<GameEvents.ResourceOtaConfigGot>(
			(GameEvents.ResourceOtaConfigGot e) =>
			{
				JSONObject gameConfig = e.gameConfig;
				string otaVersion = string.Empty;
				string nativeVersion = string.Empty;
				gameConfig.GetField(ref otaVersion, "ota_version_android");
				gameConfig.GetField(ref nativeVersion, "min_native_version_android");

				try
				{
					currentOtaVersion = Convert.ToInt32(otaVersion);
					currentOtaSupportNativeVersion = Convert.ToInt32(nativeVersion);
				}
				catch (Exception exception)
				{
					// Fallback when either field does not parse; a support value of 11 does not
					// trip the `11 <` test in CheckNeedOta.
					currentOtaVersion = 66;
					currentOtaSupportNativeVersion = 11;
					Debug.LogError(exception.Message);
				}

				CheckNeedOta();
			});

		eventComp.Listen<GameEvents.ResourceBundleDownloadDone>(
			(GameEvents.ResourceBundleDownloadDone e) =>
			{
				// bundleName arrives as AssetBundleName.FullName from OnResourceUpdateChange.
				if (e.bundleName == "table")
				{
					Debug.LogFormat("OTA Procedure >> table bundle downloaded, start download proc");
					// The old table bundle is unloaded before the new one loads, so the tables are
					// reloaded from the new download.
					SingletonNew<ZResourceManagerEx>.Instance.UnloadAsset(new ZAssetBundleName("table"), true);
					var cb = new ZLoadAssetCallbacks((string assetName, object asset, float duration, object userData) =>
					{
						Debug.LogFormat("OTA Procedure >> new table bundle loaded, start reload tables");
						FennoDorTableTools.ReloadTables("Tables",
							Singleton<FennoDorRuntime>.Instance.currentABTestGroup);
						// Full download starts only after the tables are reloaded, because the
						// priority and room helpers read those tables. The error and progress
						// callbacks below do nothing, so a failed table load never reaches
						// DownloadAllResources.
						DownloadAllResources();
					}, (string assetName, ZLoadResourceStatus status, string errorMessage, object userData) => {},
						(string assetName, float progress, object userData) => { });

					SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(new ZAssetBundleName("table"), cb);
				}

				if (e.bundleName == Singleton<ZLocalizationManager>.Instance.GetCurrentLanBundleName())
				{
					// Only the bundle for the current language is loaded right away; other
					// language bundles are just downloaded.
					SingletonNew<ZResourceManagerEx>.Instance.LoadBundle(new ZAssetBundleName(e.bundleName),null);
				}
			});

		eventComp.Listen<GameEvents.ResourcePreloadBundle>(
			(GameEvents.ResourcePreloadBundle e) =>
			{
				SingletonNew<ZResourceManagerEx>.Instance.PreloadResourcesForAssetNames(e.assetNames, e.doneCallback, e.callbackProgress);
			});

		eventComp.Listen<GameEvents.ResourceUnloadRoomBundles>(
			(GameEvents.ResourceUnloadRoomBundles e) =>
			{
				UnloadRoomBundles(e.roomId);
			});

		eventComp.Listen<GameEvents.ResourceSetRoomBundlesToTop>(
			(GameEvents.ResourceSetRoomBundlesToTop e) =>
			{
				SetRoomPriorityToTop(e.roomId);
				// The sort is re-run after priorities change, as on every path in this class that
				// calls SetPriorityToTop.
				SingletonNew<ZResourceManagerEx>.Instance.UpdateInfoSort();
			});
		eventComp.Listen<GameEvents.ResourceSetFurnitureGroupBundlesToTop>(
			(GameEvents.ResourceSetFurnitureGroupBundlesToTop e) =>
			{
				SetFurnitureGroupPriorityToTop(e.furGroupId);
				SingletonNew<ZResourceManagerEx>.Instance.UpdateInfoSort();
			});
		Singleton<ZLocalizationManager>.Instance.LanguangeChangeEvent += (lang) =>
		{
			SetPriorityToTop(PriorityBase.LOCALIZE, new ZAssetBundleName("localize_" + lang.ToLower()));
			SingletonNew<ZResourceManagerEx>.Instance.UpdateInfoSort();
		};
		eventComp.Listen<GameEvents.ResourceInitPriority>(
			(GameEvents.ResourceInitPriority e) =>
			{
				SetResourceInitPriority();
			});
		eventComp.Listen<GameEvents.ResourcePreloadRoomBundle>(
			(GameEvents.ResourcePreloadRoomBundle e) =>
			{
				var assetNames = GetEnterRoomPreloadAssetNames(e.roomId);
				SingletonNew<ZResourceManagerEx>.Instance.PreloadResourcesForAssetNames(assetNames, e.doneCallback, null);
			});
		eventComp.Listen<GameEvents.ResourceCheckRoomBundlePreloadDone>(
			(GameEvents.ResourceCheckRoomBundlePreloadDone e) =>
			{
				var result = CheckRoomBundlePreloadDone(e.RoomId);
				if (e.CallBack != null)
				{
					e.CallBack(result);
				}
			});
		eventComp.Listen<GameEvents.ResourceCheckResourceVersion>((GameEvents.ResourceCheckResourceVersion e) =>
		{
			// Stops any earlier check so repeated version events do not stack timers.
			if (_updatePerSecHdl != null)
			{
				_updatePerSecHdl.Stop();
			}

			_updatePerSecHdl = GameUtils.ScheduleTimedCallback(gameObject, 30, (() =>
			{
				NetworkReachability netReachability = Application.internetReachability;
				// The manager still holds the last seen state. Going from NotReachable to
				// reachable rebuilds all priorities, since downloads can resume.
				if (SingletonNew<ZResourceManagerEx>.Instance.InternetReachability == NetworkReachability.NotReachable
					&& netReachability != NetworkReachability.NotReachable)
				{
					Debug.Log("ZResourceManager NetWork Connect.");
					SetResourceInitPriority();
				}

				SingletonNew<ZResourceManagerEx>.Instance.InternetReachability = netReachability;
				SingletonNew<ZDownloadManager>.Instance.InternetReachability = netReachability;
				return false;
			}));

			Debug.LogFormat("OTA Procedure >> start download bundle manifest");
			SingletonNew<ZResourceManagerEx>.Instance.CheckResource(e.version,
				(isUpdate, removedCount, updateCount, updateTotalLength) =>
				{
					Debug.LogFormat("OTA Procedure >> 当前需要下载的资源个数:{0} 移除资源:{1} 更新的资源总大小:{2}", updateCount,
						removedCount, updateTotalLength);
					if (isUpdate)
					{
						Debug.LogFormat("OTA Procedure >> start download table bundle");
						//优先设置初始下载级别
						SetResourceInitPriority();

						//下载表
						ZResourceStatus r =
							SingletonNew<ZResourceManagerEx>.Instance.StartUpdateAssetBundle(
								new ZAssetBundleName("table"));
						// Prepared or Downloading means the table is on its way, and
						// ResourceBundleDownloadDone("table") will later start the full download.
						// Any other status means the table is current, so everything else is
						// fetched now.
						if (r == ZResourceStatus.Prepared || r == ZResourceStatus.Downloading)
						{
							Debug.LogFormat("OTA Procedure >> first download table");
						}
						else
						{
							Debug.LogFormat("OTA Procedure >> no need to download table");
							DownloadAllResources();
						}
					}
				},
				(errorMsg) =>
				{
					Debug.LogWarning("检查资源失败:" + errorMsg);
				});
		});

		eventComp.Listen<GameEvents.ResourcePrintUpdatePriority>((GameEvents.ResourcePrintUpdatePriority e) =>
		{
			if (SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdater != null)
			{
				List<ZUpdateInfo> infos = SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdater.UpdateWaitingInfo;
				for (int i = 0; i < infos.Count; ++i)
				{
					Debug.LogFormat("ZResourceManager bundleName:{0} Priority:{1}", infos[i].AssetBundleName.Name,
						infos[i].Priority);
				}
			}
		});

		SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange += OnResourceUpdateChange;
	}

	/// <summary>
	/// The completion callback stops the reachability timer; if no update is found, the timer keeps
	/// running.
	/// </summary>
	private void DownloadAllResources()
	{
		SingletonNew<ZResourceManagerEx>.Instance.UpdateResources(() =>
		{
			Debug.Log("资源下载完成");
			if (_updatePerSecHdl != null)
			{
				_updatePerSecHdl.Stop();
			}
		});
	}

	private void UseDefaultOtaVersion()
	{
		// Reads the stored version (66 when none is stored), but does not clamp or persist it as
		// CheckNeedOta does.
		currentOtaVersion = PlayerPrefs.GetInt(CURRENT_OTA_VER_KEY, 66);
		ZOTAConfig.ApplyOTAVersion(currentOtaVersion);
		SingletonNew<ZResourceManagerEx>.Instance.UpdatePrefixUri =
			ZOTAConfig.OTAServer;

		GetEventComp().Send(GameEvents.ResourceCheckResourceVersion.Create((uint)currentOtaVersion));
	}

	private void CheckNeedOta()
	{
		// A support value above 11 discards the server version and falls back to the stored one.
		if (11 < currentOtaSupportNativeVersion)
		{
			//此native不能做ota，只能用本地资源
			currentOtaVersion = PlayerPrefs.GetInt(CURRENT_OTA_VER_KEY, 66);
		}

		// Clamps to a floor of 66. For example, a server value of 40 becomes 66, and that is what
		// gets stored.
		if (currentOtaVersion < 66)
		{
			currentOtaVersion = 66;
		}

		Debug.LogFormat("OTA Procedure >> check ota version {0}", currentOtaVersion);
		// Persisted so that UseDefaultOtaVersion can reuse it when the config cannot be fetched.
		PlayerPrefs.SetInt(CURRENT_OTA_VER_KEY, currentOtaVersion);
		ZOTAConfig.ApplyOTAVersion(currentOtaVersion);
		SingletonNew<ZResourceManagerEx>.Instance.UpdatePrefixUri =
			ZOTAConfig.OTAServer;

		GetEventComp().Send(GameEvents.ResourceCheckResourceVersion.Create((uint)currentOtaVersion));
	}

	private void SetResourceInitPriority()
	{
		Debug.Log("ZResourceManager SetResourceInitPriority");
		// Rooms, then localization, then misc; each band has its own base, so this order only
		// affects values inside a band.
		InitBundlePriority();
		SingletonNew<ZResourceManagerEx>.Instance.UpdateInfoSort();
		GetEventComp().Send(FennoDorEventBase<GameEvents.ResourcePrintUpdatePriority>.Create());
	}

	private void AddFurnitureBundleAssetName(int furId, List<string> names)
	{
		// Ids of zero or below, or ids missing from the table, add nothing, so the list may be
		// shorter than the ids passed in.
		if (furId <= 0)
		{
			return;
		}

		ZTableFurniture.Entry furEntry = ZTableManager.Instance.GetFurnitureByID(furId);
		if (furEntry == null)
		{
			return;
		}
		names.Add(furEntry.ArtRes);
	}

	/// <summary>
	/// An unknown room gives an empty list. Otherwise the first name is the room background's
	/// "/RoomDialog" asset, followed by furniture assets for groups in this room. With onlyShow,
	/// each group adds its decorated piece, or its default when none is decorated, and groups with
	/// no user data are skipped. Without onlyShow, each group adds its default and every
	/// select-show id. Names may repeat.
	/// </summary>
	private List<string> GetRoomRelatedAssetNames(int roomId, bool sort, bool onlyShow)
	{
		List<string> roomRelatedAssetNames = new List<string>();
		//add room bundle
		ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
		if (roomEntry == null)
		{
			return roomRelatedAssetNames;
		}

		List<ZTableFurnitureGroup.Entry> groupEntries = ZTableManager.Instance.GetFurnitureGroup().entries;
		ZRoomData roomData = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.getUnlockedRoom(roomEntry);
		if (sort)
		{
			// Copied so that sorting does not reorder the shared table list.
			groupEntries = new List<ZTableFurnitureGroup.Entry>(groupEntries);

			Func<ZTableFurnitureGroup.Entry, bool> isUnlocked =
				(groupEntry) =>
				{
					if (roomData == null)
					{
						return false;
					}
					ZFurnitureGroupData groupData = roomData.getFurnitureGroup(groupEntry.Id);
					if (groupData == null)
					{
						return false;
					}
					return !groupData.locked;
				};

			groupEntries.Sort((left, right) =>
			{
				// Unlocked groups sort ahead of locked ones. For example, an unlocked group with
				// Order 5 becomes -999995, which sorts before a locked group with Order 3.
				int leftOrder = isUnlocked(left) ? (left.Order - 1000000) : left.Order;
				int rightOrder = isUnlocked(right) ? (right.Order - 1000000) : right.Order;
				return leftOrder - rightOrder;
			});
		}

		string RoomBgMb = roomEntry.BgRes;
		roomRelatedAssetNames.Add(RoomBgMb + "/RoomDialog");

		foreach (var groupEntry in groupEntries)
		{
			if (groupEntry.RoomId != roomId)
			{
				continue;
			}

			if (onlyShow)
			{
				// add decorated
				ZFurnitureGroupData groupData = null;
				if (roomData != null)
				{
					groupData = roomData.getFurnitureGroup(groupEntry.Id);
				}
				if (groupData == null)
				{
					continue;
				}
				ZTableFurniture.Entry decoratedFurEntry = groupData.decoratedFurnitureEntry;
				if (decoratedFurEntry == null)
				{
					AddFurnitureBundleAssetName(groupEntry.DefaultShow, roomRelatedAssetNames);
				}
				else
				{
					AddFurnitureBundleAssetName(decoratedFurEntry.Id, roomRelatedAssetNames);
				}
			}
			else
			{
				//add default show
				AddFurnitureBundleAssetName(groupEntry.DefaultShow, roomRelatedAssetNames);
				//add select show
				for (int i = 0; i < groupEntry._SelectShowCount; ++i)
				{
					AddFurnitureBundleAssetName(groupEntry.GetSelectShowByIndex(i), roomRelatedAssetNames);
				}
			}
		}

		return roomRelatedAssetNames;
	}

	private void UnloadRoomBundles(int roomId)
	{
		// Uses the full list (every selectable piece, not only what is shown), so all furniture
		// bundles of the room are released.
		List<string> roomRelatedAssetNames = GetRoomRelatedAssetNames(roomId, false, false);
		foreach (string assetName in roomRelatedAssetNames)
		{
			SingletonNew<ZResourceManagerEx>.Instance.UnloadAsset(assetName, true, true);
		}
		SingletonNew<ZResourceManagerEx>.Instance.UnloadUnusedAssets(true);
	}

	public List<string> GetEnterRoomPreloadAssetNames(int roomId)
	{
		// Only shown pieces are preloaded, plus the room's house bundle and the shared house
		// bundle.
		List<string> roomRelatedAssetNames = GetRoomRelatedAssetNames(roomId, false, true);

		ZTableHouse.Entry TableHouse = FennoDorTableTools.FindHouseForRoom(roomId);
		roomRelatedAssetNames.Add("house_" + TableHouse.Id);//当前房间对应的house
		roomRelatedAssetNames.Add("house_common");

		return roomRelatedAssetNames;
	}

	private void SetPriorityToTop(PriorityBase basePri, ZAssetBundleName bundleName)
	{
		//priority reverse order
		--_curPriorityStep;
		SingletonNew<ZResourceManagerEx>.Instance.SetUpdateInfoPriority(bundleName,
			(int)basePri + _curPriorityStep);
	}

	private void SetPriorityToTop(PriorityBase basePri, string assetName)
	{
		//priority reverse order
		--_curPriorityStep;
		SingletonNew<ZResourceManagerEx>.Instance.SetUpdateInfoPriority(assetName,
			(int)basePri + _curPriorityStep);
	}

	private void SetRoomPriorityToTop(int roomId)
	{
		Debug.LogFormat("room priority to top: {0}", roomId);
		List<string> roomRelatedAssets = GetRoomRelatedAssetNames(roomId, true, false);
		// Walks the list backwards, so the first names (RoomDialog, then unlocked groups) get the
		// lowest values. The house bundle, set after them, ends up lower still.
		for (int i = roomRelatedAssets.Count - 1; i >= 0; --i)
		{
			SetPriorityToTop(PriorityBase.ROOM, roomRelatedAssets[i]);
		}

		ZTableHouse.Entry TableHouse = FennoDorTableTools.FindHouseForRoom(roomId);
		if (TableHouse != null)
		{
			SetPriorityToTop(PriorityBase.ROOM, new ZAssetBundleName("house_" + TableHouse.Id));
		}
	}

	private void SetFurnitureGroupPriorityToTop(int furGroupId)
	{
		ZTableFurnitureGroup.Entry groupEntry = ZTableManager.Instance.GetFurnitureGroupByID(furGroupId);
		if (groupEntry == null)
		{
			return;
		}

		List<string> furGroupAssetNames = new List<string>();
		// Select shows are pushed first and the default show last, so the default gets the lowest
		// value in the group.
		for (int i = 0; i < groupEntry._SelectShowCount; ++i)
		{
			AddFurnitureBundleAssetName(groupEntry.GetSelectShowByIndex(i), furGroupAssetNames);
		}
		AddFurnitureBundleAssetName(groupEntry.DefaultShow, furGroupAssetNames);

		foreach (var HashedName in furGroupAssetNames)
		{
			SetPriorityToTop(PriorityBase.ROOM,HashedName);
		}
	}

	private void InitBundlePriority()
	{
		InitRoomPriority();
		InitLocalizationPriority();
		InitMiscPriority();
	}

	/// <summary>
	/// Falls back to room 1 when the house, room or room entry is missing.
	/// </summary>
	int GetCurrentRoomId()
	{
		var houses = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses;
		if (houses == null)
		{
			return 1;
		}
		var currentHouseData = houses.currentHouse;
		if (currentHouseData == null)
		{
			return 1;
		}
		var currentRoomData = currentHouseData.currentRoom;
		if (currentRoomData == null || currentRoomData.entry == null)
		{
			return 1;
		}
		return currentRoomData.entry.Id;
	}

	private void InitRoomPriority()
	{
		List<ZTableRoom.Entry> roomEntries =
			ZTableManager.Instance.GetRoom().entries.OrderBy(e => e.Order).ToList();
		var houses = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses;
		int cuurentRoomId = GetCurrentRoomId();
		// Pushes locked rooms in descending Order, then unlocked rooms in ascending Order, and the
		// current room last. Later pushes get lower values, so the current room ends lowest, then
		// the highest-Order unlocked room, and the lowest-Order locked room sits just below the
		// unlocked rooms.
		for (int i = roomEntries.Count-1; i >= 0; i--)
		{
			var entry = roomEntries[i];
			if (!houses.isRoomUnlocked(entry) && entry.Id != cuurentRoomId)
			{
				SetRoomPriorityToTop(entry.Id);
			}
		}

		for (int i = 0; i < roomEntries.Count; i++)
		{
			var entry = roomEntries[i];
			if ( houses.isRoomUnlocked(entry) && entry.Id != cuurentRoomId)
			{
				SetRoomPriorityToTop(entry.Id);
			}
		}

		SetRoomPriorityToTop(cuurentRoomId);
	}

	private void InitLocalizationPriority()
	{
		string[] TableStringId = Enum.GetNames(typeof(ZTableString._ID));
		foreach (string name in TableStringId)
		{
			string strName = name;

			int num = (int)Enum.Parse(typeof(ZTableString._ID), strName);
			// Skips ids below 2 and the MAX_RECORD marker. Each remaining enum name, minus its
			// first three characters and lowercased, gives the "localize_" bundle suffix.
			if (num < 2 || strName == "MAX_RECORD")
			{
				continue;
			}
			strName = strName.Substring(3);

			SetPriorityToTop(PriorityBase.LOCALIZE, new ZAssetBundleName("localize_" + strName.ToLower()));
		}

		// current lang
		if (ZLocalizationManager.IsInited)
		{
			SetPriorityToTop(PriorityBase.LOCALIZE,
				new ZAssetBundleName("localize_" + Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower()));
		}
		else
		{
			SetPriorityToTop(PriorityBase.LOCALIZE,
				new ZAssetBundleName("localize_" + FennoDorSettings.GetSavedLanguage().ToLower()));
		}
	}

	private void InitMiscPriority()
	{
		SetPriorityToTop(PriorityBase.OTHER, new ZAssetBundleName("music"));
	}

	private void OnResourceUpdateChange(ZUpdateTask task, string errmsg)
	{
		// Tasks whose UserData is not a ZUpdateInfo are ignored. Only Done raises the bundle-done
		// event; errmsg is not used.
		var updateInfo = task.UserData as ZUpdateInfo;
		if (updateInfo == null)
		{
			return;
		}

		if (task.Status == ZTaskStatus.Done)
		{
			Debug.LogFormat("Bundle {0} Downloaded", updateInfo.AssetBundleName.FullName);
			GetEventComp().Send(GameEvents.ResourceBundleDownloadDone.Create(updateInfo.AssetBundleName.FullName));
		}
	}

	public bool CheckRoomBundlePreloadDone(int roomId)
	{
		var assetNames = GetEnterRoomPreloadAssetNames(roomId);
		var assetBundleNames = SingletonNew<ZResourceManagerEx>.Instance.GetAssetBundleNames(assetNames);
		bool isDone = true;
		foreach(var assetbundleName in assetBundleNames)
		{
			var status = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(assetbundleName);
			// None counts as done alongside BundleReady. An empty bundle list also returns true.
			if (status != ZResourceStatus.BundleReady && status != ZResourceStatus.None)
			{
				isDone = false;
				break;
			}
		}
		return isDone;
	}
}
