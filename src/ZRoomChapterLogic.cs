/*
 * Tracks whether each room's two downloadable parts are ready and reports progress to the room
 * chapter panel: the room asset (BgRes plus "/RoomDialog") and the house bundle. Handlers
 * registered in registerEvents answer state queries and download requests by combining both parts'
 * states. The InitRoomDownloadState handler fills updateRooms with a tracker for each part still
 * pending. OnResourceUpdateChange, fed by the resource manager, reports progress and signals
 * completion once both parts of a room are done. Completed rooms are then dropped from updateRooms
 * and clickDownLoad.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameEvents;

public class ZRoomChapterLogic : ZLogicBase
{
    /// <summary>
    /// Per-room trackers keyed by room id; a tracker whose RoomBundleInfo or HouseBundleInfo is
    /// null treats that part as not pending.
    /// </summary>
    private Dictionary<int, ZRoomPanelUpdate> updateRooms = null;
    /// <summary>
    /// Room ids (key equals value) requested through DownloadRoom while absent; until cleared,
    /// InitRoomDownloadState reports such rooms as Downloading rather than None.
    /// </summary>
    private Dictionary<int, int> clickDownLoad = null;
    /// <summary>
    /// Room id whose bundles ClearRoomCache last kept; -1 means none has been recorded yet.
    /// </summary>
    private int lastFilterId = -1;
    /// <summary>
    /// The dictionaries are created before subscribing to ResourceUpdateChange, because
    /// OnResourceUpdateChange reads updateRooms.Count and would throw on null.
    /// </summary>
    protected override void registerEvents()
    {
        FennoDorEventComponent ec = GetEventComp();
        updateRooms = new Dictionary<int, ZRoomPanelUpdate>();
        clickDownLoad = new Dictionary<int, int>();
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange += OnResourceUpdateChange;
        ec.Listen<GameEvents.DownloadRoom>((e) =>
        {
            ZTableRoom.Entry entry = e.entry;
            ZResourceStatus roomState = GetRoomBundleState(entry);
            ZResourceStatus houseState = GetHouseBundleState(entry);
            Debug.Log("ZRoomChapterLogic DownloadRoom ZResourceStatus:" + Enum.GetName(typeof(ZResourceStatus), roomState) + " roomId:" + entry.Id);
            // If the house bundle is absent, or still downloading while the room bundle is not
            // absent, the house state is reported instead, so a room counts as ready only when both parts are.
            if ((houseState == ZResourceStatus.None) || ((houseState == ZResourceStatus.Downloading) && (roomState != ZResourceStatus.None)))
            {
                roomState = houseState;
            }

            // Example: house None gives combined None, so the request below is sent. House
            // Downloading with room None stays None, and house Downloading with room Done becomes
            // Downloading.
            if (roomState == ZResourceStatus.None)
            {
                ec.Send(GameEvents.ResourceSetRoomBundlesToTop.Create(entry.Id));
                // The guard keeps a repeated click from throwing on a duplicate Dictionary.Add.
                if (!clickDownLoad.ContainsKey(entry.Id))
                {
                    clickDownLoad.Add(entry.Id, entry.Id);
                }
            }
            if (e.callBack != null)
            {
                e.callBack(roomState);
            }
        });
        // Builds trackers only for parts that are None or Downloading, then returns a state
        // adjusted for house progress and earlier clicks; nothing runs unless both entry and
        // callBack are non-null.
        ec.Listen<GameEvents.InitRoomDownloadState>((e) =>
        {
            ZTableRoom.Entry entry = e.entry;
            Action<ZResourceStatus> callBack = e.callBack;
            if ((entry != null) && (callBack != null))
            {
                Debug.Log("ZRoomChapterLogic InitRoomDownloadState roomId:" + entry.Id);
                ZResourceStatus roomState = GetRoomBundleState(entry);
                ZResourceStatus houseState = GetHouseBundleState(entry);
                if ((roomState == ZResourceStatus.None) || (roomState == ZResourceStatus.Downloading))
                {
                    string assetName = GetRoomAssetName(entry);
                    var abInfo = SingletonNew<ZResourceManagerEx>.Instance.GetResourceInfoForAssetName(assetName);
                    if (abInfo != null)
                    {
                        // Replacing the tracker drops any house info it held; the house branch
                        // below reattaches it when the house is still pending.
                        if (updateRooms.ContainsKey(entry.Id))
                        {
                            updateRooms.Remove(entry.Id);
                        }
                        updateRooms.Add(entry.Id, new ZRoomPanelUpdate(entry.Id, abInfo, e.updaterCallback));
                    }
                }
                if ((houseState == ZResourceStatus.None) || (houseState == ZResourceStatus.Downloading))
                {
                    string bundleName = Singleton<ZResourceManager>.Instance.GetRoomHouseABName(entry);
                    var abInfo = SingletonNew<ZResourceManagerEx>.Instance.GetABInfoForBundleName(new ZAssetBundleName(bundleName, null));
                    if (abInfo != null)
                    {
                        // Merges into the tracker made by the room branch, or makes one with null
                        // room info so OnResourceUpdateChange treats the room part as already
                        // finished.
                        ZRoomPanelUpdate data = null;
                        if (updateRooms.TryGetValue(entry.Id, out data))
                        {
                            data.HouseBundleInfo = abInfo;
                            data.UpdaterCallback =  e.updaterCallback;
                        }
                        else
                        {
                            data = new ZRoomPanelUpdate(entry.Id, null, e.updaterCallback);
                            data.HouseBundleInfo = abInfo;
                            updateRooms.Add(entry.Id, data);
                        }
                    }
                    // Example: room Done but house Downloading reports Downloading, so the panel
                    // doesn't show a half-ready room as usable.
                    if ((roomState != ZResourceStatus.None) && (roomState != ZResourceStatus.Downloading))
                    {
                        roomState = ZResourceStatus.Downloading;
                    }
                }
                // A room clicked for download but not yet started is shown as Downloading, not as
                // absent.
                if (clickDownLoad.ContainsKey(entry.Id) && (roomState == ZResourceStatus.None))
                {
                    roomState = ZResourceStatus.Downloading;
                }
                // Once the combined state is ready, stale trackers and click markers for this room
                // are removed.
                if ((roomState != ZResourceStatus.Downloading) && (roomState != ZResourceStatus.None))
                {
                    ClearRoomDoneUpdate(entry.Id);
                }
                callBack(roomState);
            }
        });
        ec.Listen<GameEvents.UserDataStableFromServer>((e) =>
        {
            ec.Send(IsInMySweetHome.Create((isMy,ownedhouses)=>{
            }));
        });
        // Answers true only when neither part is None or Downloading. An unknown room id yields a
        // null entry, whose room state is None, so the answer is false.
        ec.Listen<GameEvents.CheckRoomIsLoad>((e) =>
        {
            Debug.Log("CheckRoomIsLoad Asset roomId:" + e.roomId);
            var entry = ZTableManager.Instance.GetRoomByID(e.roomId);
            ZResourceStatus roomState = GetRoomBundleState(entry);
            ZResourceStatus houseState = GetHouseBundleState(entry);
            if (((houseState != ZResourceStatus.None) &&
                (houseState != ZResourceStatus.Downloading)) &&
                ((roomState != ZResourceStatus.None) &&
                (roomState != ZResourceStatus.Downloading)))
            {
                if (e.callBack != null)
                {
                    e.callBack(true);
                }
            }
            else
            {
                if (e.callBack != null)
                {
                    e.callBack(false);
                }
            }
        });
        // Example with filter ids 3, 3, 5: the first call only records 3, and the second changes
        // nothing. The third sends ResourceUnloadRoomBundles for 3 and records 5.
        ec.Listen<GameEvents.ClearRoomCache>((e) =>
        {
            int filterId = e.filterId;
            if (lastFilterId != -1)
            {
                if (lastFilterId != filterId)
                {
                    Debug.Log("ZRoomChapterLogic Asset ClearRoomCacahe curRoomId:" + filterId + " clearId:" + lastFilterId);
                    ec.Send(GameEvents.ResourceUnloadRoomBundles.Create(lastFilterId));
                    lastFilterId = filterId;
                }
            }
            else
            {
                lastFilterId = filterId;
            }
        });
        // Shows the locked-room tip only when both the current room data and the locked entry
        // exist. Its done action closes the room chapter dialog and sends ErasePrepare with the
        // player's current level.
        ec.Listen<GameEvents.ShowLockLevelTip>((e) => {
            ZRoomData data = e.roomData;
            ZTableRoom.Entry toOpentEntry = e.lockEntry;
            if ((data != null) && (toOpentEntry != null))
            {
                ZCommonMessageImageDialog.Show().SetTitle("TID_UI_KEEP_PLAY_LEVEL").SetDesc(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_KEEP_PLAY_LEVEL_DESC", data.entry.LevelNextRoom, Singleton<ZLocalizationManager>.Instance.Translate(toOpentEntry.Title))).SetButtonText("TID_CODE_GO").SetImage("Icon/common/pic_go_m3", true).SetDoneAction(() => {
                    Singleton<ZUIManager>.Instance.PopDialog("Main_Room_Chapter_Dialog", null);
                    GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel()));
                });
            }
        });
    }

    /// <summary>
    /// A null entry or empty asset name yields None instead of querying the resource manager.
    /// </summary>
    private ZResourceStatus GetRoomBundleState(ZTableRoom.Entry entry)
    {
        ZResourceStatus state = ZResourceStatus.None;
        if (entry != null)
        {
            string assetName = GetRoomAssetName(entry);
            if (!string.IsNullOrEmpty(assetName))
            {
                state = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(assetName);
            }
        }
        return state;
    }

    /// <summary>
    /// A null or empty house bundle name yields None, which callers treat as absent.
    /// </summary>
    private ZResourceStatus GetHouseBundleState(ZTableRoom.Entry entry)
    {
        ZResourceStatus state = ZResourceStatus.None;
        string bundleName = Singleton<ZResourceManager>.Instance.GetRoomHouseABName(entry);
        if (!string.IsNullOrEmpty(bundleName))
        {
            state = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(new ZAssetBundleName(bundleName, null));
        }
        return state;
    }


    /// <summary>
    /// Example: BgRes "Room01" gives "Room01/RoomDialog". The same name is used for state checks
    /// and tracker lookups, so both must stay in step.
    /// </summary>
    private string GetRoomAssetName(ZTableRoom.Entry entry)
    {
        if (entry == null)
        {
            return null;
        }
        string assetName = entry.BgRes + "/RoomDialog";
        return assetName;
    }

    /// <summary>
    /// Ignores tasks without ZUpdateInfo, calls when no trackers exist, and calls when the room
    /// chapter dialog is closed. It then runs a house pass, a room pass, and a deferred cleanup of
    /// finished rooms.
    /// </summary>
    private void OnResourceUpdateChange(ZUpdateTask task, string errmsg)
    {
        ZUpdateInfo data = task.UserData as ZUpdateInfo;
        if (data == null)
        {
            return;
        }
        if (updateRooms.Count <= 0)
        {
            return;
        }
        var dialog = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Room_Chapter_Dialog");
        if (dialog == null)
        {
            return;
        }
        // Finished room ids are gathered here and removed only after both loops, since removing
        // from updateRooms during foreach would break the enumeration.
        Dictionary<int, int> temp = new Dictionary<int, int>();
        // Only trackers whose house bundle matches this task are added, so this holds at most one
        // key.
        Dictionary<ZAssetBundleName, List<ZRoomPanelUpdate>> temp1 = new Dictionary<ZAssetBundleName, List<ZRoomPanelUpdate>>();
        foreach (var kvp in updateRooms)
        {
            if (kvp.Value.HouseBundleInfo != null)
            {
                if (kvp.Value.HouseBundleInfo.AssetBundleName == data.AssetBundleName)
                {
                    List<ZRoomPanelUpdate> value = null;
                    if (!temp1.TryGetValue(data.AssetBundleName, out value))
                    {
                        value = new List<ZRoomPanelUpdate>();
                        temp1.Add(data.AssetBundleName, value);
                    }
                    value.Add(kvp.Value);
                }
            }
        }
        foreach (var value in temp1)
        {
            // On house completion, a tracker with no pending room part is finished; otherwise only
            // its house info is cleared, so the room pass can finish it later.
            if ((data.AssetBundleName == value.Key) && (task.Status == ZTaskStatus.Done))
            {
                foreach (var data1 in value.Value)
                {
                    if (data1.RoomBundleInfo == null)
                    {
                        if (!temp.ContainsKey(data1.RoomId))
                        {
                            temp.Add(data1.RoomId, data1.RoomId);
                        }
                        RoomDownloadDone(data1.UpdaterCallback);
                        Debug.LogFormat("ZRoomChapterLogic {0} done roomId {1} EnterRoom", data.AssetBundleName, data1.RoomId);
                    }
                    else
                    {
                        Debug.LogFormat("ZRoomChapterLogic {0} done roomId {1} clearHouseInfo", data.AssetBundleName, data1.RoomId);
                        data1.HouseBundleInfo = null;
                    }
                }
            }
        }
        // Second pass matches trackers by room asset bundle and reports progress, completion or
        // error.
        foreach (var kvp in updateRooms)
        {
            if (kvp.Value.RoomBundleInfo != null)
            {
                if (kvp.Value.RoomBundleInfo.AssetBundleName == data.AssetBundleName)
                {
                    // In-progress and not-yet-started tasks both forward the task's progress as
                    // Downloading.
                    if ((task.Status == ZTaskStatus.Doing) || (task.Status == ZTaskStatus.None))
                    {
                        if (kvp.Value.UpdaterCallback != null)
                        {
                            kvp.Value.UpdaterCallback(ZResourceStatus.Downloading, task.Progress);
                        }
                    }
                    else if (task.Status == ZTaskStatus.Done)
                    {
                        // Example: room 7 has both parts pending. If the house finishes first, its
                        // info is cleared above, and when the room task is Done this branch
                        // finishes room 7. If the room finishes first, the else below clears the
                        // room info, and the house pass later finishes it.
                        if (kvp.Value.HouseBundleInfo == null)
                        {
                            if (!temp.ContainsKey(kvp.Key))
                            {
                                temp.Add(kvp.Key, kvp.Key);
                            }
                            RoomDownloadDone(kvp.Value.UpdaterCallback);
                            Debug.LogFormat("ZRoomChapterLogic {0} done roomId {1} EnterRoom", data.AssetBundleName, kvp.Key);
                        }
                        else
                        {
                            kvp.Value.RoomBundleInfo = null;
                            Debug.LogFormat("ZRoomChapterLogic {0} done roomId {1} clearRoomInfo", data.AssetBundleName, kvp.Value.RoomId);
                        }
                    }
                    else if (task.Status == ZTaskStatus.Error)
                    {
                        if (kvp.Value.UpdaterCallback != null)
                        {
                            kvp.Value.UpdaterCallback(ZResourceStatus.None, 0f);
                        }
                    }
                }
            }
        }
        // Removes every room finished in either pass from both maps.
        foreach (var index in temp)
        {
            ClearRoomDoneUpdate(index.Key);
        }
        temp.Clear();
    }

    /// <summary>
    /// Completion is signalled as BundleUnuse with progress 1f; a null callback is skipped.
    /// </summary>
    private void RoomDownloadDone(Action<ZResourceStatus, float> callBack)
    {
        if (callBack != null)
        {
            callBack(ZResourceStatus.BundleUnuse, 1f);
        }        
    }

    /// <summary>
    /// Removes the room from both maps; ids in neither are a no-op.
    /// </summary>
    private void ClearRoomDoneUpdate(int id)
    {
        if (updateRooms.ContainsKey(id))
        {
            updateRooms.Remove(id);
        }
        if (clickDownLoad.ContainsKey(id))
        {
            clickDownLoad.Remove(id);
        }
    }
}
