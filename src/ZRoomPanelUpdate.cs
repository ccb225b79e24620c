/*
 * Groups a room id with its room bundle info and a status-and-float callback; the constructor does
 * not set HouseBundleInfo, so it stays null until assigned.
 */
using System;
using UnityEngine;



public class ZRoomPanelUpdate
{
    public int RoomId;
    public Action<ZResourceStatus, float> UpdaterCallback;
    public ZAssetBundleInfo RoomBundleInfo;
    public ZAssetBundleInfo HouseBundleInfo;
    public ZRoomPanelUpdate(int roomId, ZAssetBundleInfo roomBundleInfo, Action<ZResourceStatus, float> callBack)
    {
        this.RoomId = roomId;
        this.RoomBundleInfo = roomBundleInfo;
        this.UpdaterCallback = callBack;
    }
}
