/*
 * Event carrying a room entry, a status callback and a status-plus-float callback; Create stores
 * each argument in its matching field, with the lower-case callback parameter going into callBack.
 */
using System;


namespace GameEvents
{
    public class InitRoomDownloadState : FennoDorEventBase<InitRoomDownloadState>
    {
        public Action<ZResourceStatus> callBack;
        public ZTableRoom.Entry entry;
        public Action<ZResourceStatus, float> updaterCallback;

        public static InitRoomDownloadState Create(ZTableRoom.Entry entry, Action<ZResourceStatus> callback, Action<ZResourceStatus, float> updaterCallback)
        {
            var evt = Create();
            evt.entry = entry;
            evt.callBack = callback;
            evt.updaterCallback = updaterCallback;
            return evt;
        }
    }
}
