/*
 * Event pairing room data with a room table entry; Create stores the room data in roomData and the
 * entry argument in lockEntry.
 */
namespace GameEvents
{
    /// <summary>
    /// 等级不足
    /// </summary>
    public class ShowLockLevelTip : FennoDorEventBase<ShowLockLevelTip>
    {
        public ZRoomData roomData;
        public ZTableRoom.Entry lockEntry;

        public static ShowLockLevelTip Create(ZRoomData roomData, ZTableRoom.Entry entry)
        {
            var evt = Create();
            evt.roomData = roomData;
            evt.lockEntry = entry;
            return evt;
        }
    }
}
