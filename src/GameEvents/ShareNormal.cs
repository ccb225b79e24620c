/*
 * Event that carries one string id; Create gets an instance from the base's Create and sets that
 * id.
 */
using UnityEngine;
using GameEvents;

namespace GameEvents
{
    public class ShareNormal : FennoDorEventBase<ShareNormal>
    {
        public string id;

        public static ShareNormal Create(string id)
        {
            var eventData = FennoDorEventBase<ShareNormal>.Create();
            eventData.id = id;
            return eventData;
        }
    }
}
