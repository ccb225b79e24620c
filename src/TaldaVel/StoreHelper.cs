/*
 * Two serializable enums: level targets with explicit values 0 to 19, and a map mode stored as a
 * ushort with MOVE at 0.
 */
using System;

namespace TaldaVel
{
    [Serializable]
    public enum ZLvTarget
    {
        /// <summary>
        /// NULL is 0, which is also the default of an unset field.
        /// </summary>
        NULL = 0,
        NORMAL_A = 1,
        NORMAL_B = 2,
        NORMAL_C = 3,
        NORMAL_D = 4,
        NORMAL_E = 5,
        NORMAL_F = 6,
        SAND = 7,
        JAM = 8,
        COLLECTION = 9,
        BALLOON = 10,
        COIN = 11,
        BREAD = 12,
        TIRE = 13,

        DIAMOND = 14,
        BULB = 15,
        PLANT = 16,
        TOWEL = 17,
        STATUE = 18,
        BUBBLE = 19,
    }


    [Serializable]
    public enum ZMapMode: ushort
    {
        MOVE,
        TIME
    }


}
