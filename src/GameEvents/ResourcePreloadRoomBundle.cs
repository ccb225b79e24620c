/*
 * Event that requests a room bundle preload; Create stores the roomId and a parameterless
 * doneCallback on an instance from the base Create().
 */
using System;

namespace GameEvents
{
    public class ResourcePreloadRoomBundle : FennoDorEventBase<ResourcePreloadRoomBundle>
    {
        public int roomId;
        public Action doneCallback;

        public static ResourcePreloadRoomBundle Create(int roomId, Action doneCallback)
        {
            ResourcePreloadRoomBundle gameEvent = Create();
            gameEvent.roomId = roomId;
            gameEvent.doneCallback = doneCallback;
            return gameEvent;
        }
    }
}
