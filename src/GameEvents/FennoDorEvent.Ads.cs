/*
 * Two event types carry ad and network state. Each static Create takes an instance from the base
 * class's Create, sets that event's one payload field and returns it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents
{
    public class ZGA_InformRvAvailability : FennoDorEventBase<ZGA_InformRvAvailability>
    {
        public Dictionary<ZAdLogic.RvType, bool> availability;

        public static ZGA_InformRvAvailability Create(Dictionary<ZAdLogic.RvType, bool> availability)
        {
            ZGA_InformRvAvailability ev = FennoDorEventBase<ZGA_InformRvAvailability>.Create();
            // Stores the caller's dictionary by reference, so later changes the caller makes to it
            // show through this event.
            ev.availability = availability;
            return ev;
        }
    }

    public class ZGA_NetworkReachabilityChanged : FennoDorEventBase<ZGA_NetworkReachabilityChanged>
    {
        public bool networkReachable;

        public static ZGA_NetworkReachabilityChanged Create(bool networkReachable)
        {
            ZGA_NetworkReachabilityChanged ev = FennoDorEventBase<ZGA_NetworkReachabilityChanged>.Create();
            ev.networkReachable = networkReachable;
            return ev;
        }
    }
}
