/*
 * Enumerates the reasons a pattern check can be made, numbered zero to four.
 */
using UnityEngine;
using TaldaVel;

namespace TaldaVel
{
    public enum ZCheckPatternReason
    {
        INIT = 0,
        SWAP = 1,
        DROP = 2,
        INIT_DROP = 3,
        STABLIZE = 4,
    }
}
