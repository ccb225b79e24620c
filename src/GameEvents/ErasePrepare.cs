/*
 * Event that carries a levelId for an erase-prepare step; Create sets it on an instance from the
 * base Create().
 */
using UnityEngine;
using GameEvents;

namespace GameEvents
{
    public class ErasePrepare : FennoDorEventBase<ErasePrepare>
    {
        public int levelId;
        public static ErasePrepare Create(int levelid)
        {
            ErasePrepare gameEvent = Create();
            gameEvent.levelId = levelid;
            return gameEvent;
        }
    }
}
