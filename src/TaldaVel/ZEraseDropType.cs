/*
 * Four drop kinds; NORMAL is 0, the rest follow as 1 to 3.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public enum ZEraseDropType
    {
        NORMAL = 0,
        GENERATE,
        AIR,
        TRANS,
    }
}
