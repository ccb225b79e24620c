/*
 * Wraps a pointer or drag notification from the EventSystems input into an event object that
 * carries its kind, the GameObject that raised it and the raw event data.
 */
using UnityEngine.EventSystems;

namespace GameEvents
{
    public class UnityEvent : FennoDorEventBase<UnityEvent>
    {
        public enum EventType
        {
            PointerDown,
            PointerUp,
            PointerClick,
            BeginDrag,
            Drag,
        }

        public EventType eventType;
        public UnityEngine.GameObject trigger;
        public UnityEngine.EventSystems.BaseEventData data;

        public static UnityEvent Create(EventType tp, UnityEngine.EventSystems.BaseEventData data, UnityEngine.GameObject tg)
        {
            // The parameterless Create comes from the base class, and this overload fills the
            // three fields on the object it returns.
            var evt = UnityEvent.Create();
            evt.eventType = tp;
            evt.trigger = tg;
            evt.data = data;
            return evt;
        }
    }
}
