/*
 * Two event types each carry an FTE id string. Each static Create gets an instance from
 * FennoDorEventBase<T>.Create and sets fteId before returning it. ZFunnelLogic listens for both
 * types.
 */
namespace GameEvents
{
        public class FteStart : FennoDorEventBase<FteStart>
        {
        public string fteId;
        public static FteStart Create(string id)
        {
            FteStart evt = FennoDorEventBase<FteStart>.Create();
            evt.fteId = id;
            return evt;
        }
        }
        public class FteEnd : FennoDorEventBase<FteEnd>
        {
        public string fteId;
        public static FteEnd Create(string id)
        {
            FteEnd evt = FennoDorEventBase<FteEnd>.Create();
            evt.fteId = id;
            return evt;
        }
        }
}
