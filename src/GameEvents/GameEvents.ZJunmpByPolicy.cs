/*
 * Declares two event payload types on the shared event base; ChallengePrepare's factory fills its
 * stage id and index, while ShowChallengeShare carries no data.
 */
using UnityEngine;

namespace GameEvents {
    public class ChallengePrepare : FennoDorEventBase<ChallengePrepare> {
        public int stageId;
        public int index;
        
        public static ChallengePrepare Create(int stageId, int index) {
            var evt = Create();
            evt.stageId = stageId;
            evt.index = index;
            return evt;
        }
    }

    public class ShowChallengeShare : FennoDorEventBase<ShowChallengeShare> { }

}
