/*
 * Event carrying a room table entry and a status callback; Create fills both fields on an instance
 * obtained from the base type's parameterless Create().
 */
using System;


namespace GameEvents
{
    public class DownloadRoom : FennoDorEventBase<DownloadRoom>
    {
        public ZTableRoom.Entry entry;
        public Action<ZResourceStatus> callBack;

        public static DownloadRoom Create(ZTableRoom.Entry entry, Action<ZResourceStatus> callBack)
        {
            DownloadRoom evt = Create();
            evt.entry = entry;
            evt.callBack = callBack;
            return evt;
        }
    }
}
