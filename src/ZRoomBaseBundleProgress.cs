/*
 * Tracks whether a room's "/RoomDialog" bundle and its house bundle are downloaded. It fills the
 * attached Image with the room bundle's progress and reports readiness through a callback. Init
 * checks both bundles and treats each as done unless its state is NeedUpdate or Downloading or its
 * info is missing. It then stores the callback and reports straight away. Start subscribes to
 * resource updates and OnDestroy unsubscribes, so later Done updates can flip either flag and
 * report again.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using System;
using ElsaDex;

/// <summary>
/// Start reads the Image through GetComponent, which this attribute guarantees.
/// </summary>
[RequireComponent(typeof(Image))]
public class ZRoomBaseBundleProgress : ZComponentBase
{
    private ZAssetBundleInfo roomBundleInfo;
    private ZAssetBundleInfo houseInfo;
    /// <summary>
    /// If Init finds no room entry, both flags keep their earlier values. A fresh component
    /// therefore stays not ready.
    /// </summary>
    private bool isRoomDownloadDone = false;
    /// <summary>
    /// When the room has no house bundle name, this flag keeps its earlier value, which starts
    /// false.
    /// </summary>
    private bool isHouseDownloadDone = false;
    public Image downloadProgress;

    public Action<bool> callBack;
    void Start()
    {
        downloadProgress = GetComponent<Image>();
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange += OnResourceUpdateChange;
    }

    public void Init(int roomId, Action<bool> callBack)
    {
        ZTableRoom.Entry roomInfo = ZTableManager.Instance.GetRoomByID(roomId);
        
        if (roomInfo != null)
        {
            //查询房间的bundle下载状态
            string abName = roomInfo.BgRes + "/RoomDialog";
            roomBundleInfo = SingletonNew<ZResourceManagerEx>.Instance.GetResourceInfoForAssetName(abName);
            if (roomBundleInfo != null)
            {
                ZResourceStatus state = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(roomBundleInfo.AssetBundleName);
                if (state == ZResourceStatus.NeedUpdate || state == ZResourceStatus.Downloading)
                {
                    isRoomDownloadDone = false;
                }
                else
                {
                    isRoomDownloadDone = true;
                }
            }
            else
            {
                isRoomDownloadDone = true;
            }

            //查询房间主题下载状态
            string houseName = Singleton<ZResourceManager>.Instance.GetRoomHouseABName(roomInfo);
            if (!String.IsNullOrEmpty(houseName))
            {
                ZAssetBundleName houseBundleInfo = new ZAssetBundleName(houseName);
                houseInfo = SingletonNew<ZResourceManagerEx>.Instance.GetABInfoForBundleName(houseBundleInfo);
                if (houseInfo != null)
                {
                    ZResourceStatus state2 = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(houseInfo.AssetBundleName);
                    if (state2 == ZResourceStatus.NeedUpdate || state2 == ZResourceStatus.Downloading)
                    {
                        isHouseDownloadDone = false;
                    }
                    else
                    {
                        isHouseDownloadDone = true;
                    }
                }
                else
                {
                    isHouseDownloadDone = true;
                }
            }
        }
        this.callBack = callBack;
        NotifyDonwload();
    }

    /// <summary>
    /// Ready only when both the room bundle and the house bundle are done.
    /// </summary>
    public bool IsReady()
    {
        return isRoomDownloadDone && isHouseDownloadDone;
    }

    private void NotifyDonwload()
    {
        if (callBack != null)
        {
            // Passes the current readiness. This happens on every Init and whenever one of the
            // bundles finishes.
            callBack(IsReady());
        }
    }

    public void OnResourceUpdateChange(ZUpdateTask task, String error)
    {
        var updInfo = task.UserData as ZUpdateInfo;
        if (updInfo == null)
            return;

        // For the house bundle only Done matters; its progress is not shown.
        if (houseInfo != null && updInfo.AssetBundleName == houseInfo.AssetBundleName)
        {
            if (task.Status == ZTaskStatus.Done && !isHouseDownloadDone)
            {
                isHouseDownloadDone = true;
                NotifyDonwload();
            }
        }

        if (roomBundleInfo != null && updInfo.AssetBundleName == roomBundleInfo.AssetBundleName)
        {
            if (!isRoomDownloadDone)
            {
                if (task.Status == ZTaskStatus.Todo)
                {
                    downloadProgress.fillAmount = 0.0f;
                }
                else if (task.Status == ZTaskStatus.Doing)
                {
                    downloadProgress.fillAmount = task.Progress;
                }
                else if (task.Status == ZTaskStatus.Done)
                {
                    downloadProgress.fillAmount = 1.0f;
                    isRoomDownloadDone = true;
                    NotifyDonwload();
                }
            }
          
        }
    }

    private void OnDestroy()
    {
        SingletonNew<ZResourceManagerEx>.Instance.ResourceUpdateChange -= OnResourceUpdateChange;
    }
}
