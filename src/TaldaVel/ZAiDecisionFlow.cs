/*
 * Holds one AI decision: a bundle, candidate moves and the chosen move; Clear keeps the bundle.
 */
using System.Collections.Generic;

namespace TaldaVel {
    public class ZAiDecisionFlow
    {
        public ZEraseFlow bundle;
        public List<ZBotAI.AIMove> moves;
        public ZBotAI.AIMove finalMove;

        public void Clear() {
            moves = null;
            finalMove = null;
        }
    }
}
