/*
 * Event that carries a callback taking a Transform; Create gets an instance from the base class's
 * Create and stores the callback.
 */
using System;
using UnityEngine;

namespace GameEvents
{
    public class QueryRoomRootNode : FennoDorEventBase<QueryRoomRootNode>
    {
        public Action<Transform> callback;

        public static QueryRoomRootNode Create(Action<Transform> callback)
        {
            var eventData = FennoDorEventBase<QueryRoomRootNode>.Create();
            eventData.callback = callback;
            return eventData;
        }
    }
}
