/*
 * Holds one level goal: its target kind, the count needed and the count reached so far; a COIN
 * goal never reports finished.
 */
namespace TaldaVel
{
    using UnityEngine;

    public class ZLevelTargetData
    {
        public ZLvTarget target;
        public int need;
        public int current;

        public ZLevelTargetData()
        {
        }

        public bool isFinished()
        {
            if (this.target == ZLvTarget.COIN)
            {
                return false;
            }
            return (this.current >= this.need);
        }
    }
}
