/*
 * Event that carries a single string id, which Create sets on an instance taken from the base.
 */
using UnityEngine;

namespace GameEvents
{
    public class SharePhoto : FennoDorEventBase<SharePhoto>
    {
        public string id;

        public static SharePhoto Create(string id)
        {
            var eventData = FennoDorEventBase<SharePhoto>.Create();
            eventData.id = id;
            return eventData;
        }
    }
}
