/*
 * Event tied to checking whether a room's bundle preload is done; Create sets the RoomId and a
 * CallBack that takes a bool on an instance from the base Create().
 */
using System;

namespace GameEvents
{
    public class ResourceCheckRoomBundlePreloadDone : FennoDorEventBase<ResourceCheckRoomBundlePreloadDone>
    {
        public int RoomId;       
        public Action<bool> CallBack;
        
        public static ResourceCheckRoomBundlePreloadDone Create(int roomId, Action<bool> callBack)
        {
            ResourceCheckRoomBundlePreloadDone gameEvent = Create();
            gameEvent.RoomId = roomId;
            gameEvent.CallBack = callBack;
            return gameEvent;
        }
    }
}
