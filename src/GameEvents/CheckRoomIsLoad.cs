/*
 * Event that asks whether the room given by roomId is loaded; Create fills in the id and the
 * callBack that receives the boolean answer.
 */
using System;

namespace GameEvents
{
    public class CheckRoomIsLoad : FennoDorEventBase<CheckRoomIsLoad>
    {
        public Action<bool> callBack;
        public int roomId;

        public static CheckRoomIsLoad Create(int roomId, Action<bool> callBack)
        {
            CheckRoomIsLoad gameEvent = Create();
            gameEvent.callBack = callBack;
            gameEvent.roomId = roomId;
            return gameEvent;
        }
    }
}
