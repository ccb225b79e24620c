
/*
 * Builds an event whose mask combines the given ZEraseActionType values with bitwise OR; called
 * with no arguments, the mask stays zero.
 */
using UnityEngine;
using TaldaVel;



namespace GameEvents
{
    public class EraseSetActionAllowed : FennoDorEventBase<EraseSetActionAllowed>
    {
        public uint mask;

        public static EraseSetActionAllowed Create(params ZEraseActionType[] actions)
        {
            var e = FennoDorEventBase<EraseSetActionAllowed>.Create();
            e.mask = 0;
            foreach (var action in actions)
            {
                e.mask |= (uint) action;
            }
            return e;
        }
    }

}
