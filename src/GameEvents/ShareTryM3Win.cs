/*
 * Event that carries a ZEraseRuntimeData and a failedTimes count; Create sets both on an instance
 * from the base's Create, storing a reference to the runtime data.
 */
using UnityEngine;
using TaldaVel;

namespace GameEvents
{
    public class ShareTryM3Win : FennoDorEventBase<ShareTryM3Win>
    {
        public ZEraseRuntimeData runtimeData;
        public int failedTimes;

        public static ShareTryM3Win Create(ZEraseRuntimeData runtimeData, int failedTimes)
        {
            var eventData = FennoDorEventBase<ShareTryM3Win>.Create();
            eventData.failedTimes = failedTimes;
            eventData.runtimeData = runtimeData;
            return eventData;
        }
    }
}
