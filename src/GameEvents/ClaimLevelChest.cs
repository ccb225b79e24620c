/*
 * Fills an instance from the base class's parameterless Create with a chest id and a map of picked
 * rewards.
 */
using System.Collections.Generic;

namespace GameEvents
{
    public class ClaimLevelChest : FennoDorEventBase<ClaimLevelChest>
    {
        public int chestId;
        public Dictionary<int, int> pickedRewards;

        public static ClaimLevelChest Create(int chestId, Dictionary<int, int> pickedRewards)
        {
            var evt = Create();
            evt.chestId = chestId;
            // The dictionary is kept by reference, so later changes by the caller show through
            // this event.
            evt.pickedRewards = pickedRewards;
            return evt;
        }
    }
}
