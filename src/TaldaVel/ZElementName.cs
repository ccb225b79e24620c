namespace TaldaVel
{
    /// <summary>
    /// Every board piece, parsed by name from the m3_element table and the level files. The levels
    /// of a multi-hit piece are consecutive and ascending, because a hit steps the name down by
    /// one value; each family's lowest-level name (CIRRUS3_2, JELLY3_3, ...) is the same value as
    /// its level 1, so it erases at level 1. Names used as indexes by ZAiFallback stay below 72,
    /// so the layer pieces (sand and covers) come last.
    /// </summary>
    public enum ZElementName
    {
        NULL,
        EMPTY,
        AIR,
        RANDOM,
        NONE,

        NORMAL_A,
        NORMAL_B,
        NORMAL_C,
        NORMAL_D,
        NORMAL_E,
        NORMAL_F,

        LINE_H,
        LINE_V,
        BOMB,
        COLOR_ERASE,
        SQUARE_ERASE,

        ENERGYBOMB_A,
        ENERGYBOMB_B,
        ENERGYBOMB_C,
        ENERGYBOMB_D,
        ENERGYBOMB_E,
        ENERGYBOMB_F,

        RAINBOW_CAKE,
        TOWEL,

        COLLECTION1,
        COLLECTION2,
        COLLECTION3,
        COLLECTION1_GEN1,
        COLLECTION1_GEN2,
        COLLECTION2_GEN1,
        COLLECTION2_GEN2,
        COLLECTION3_GEN1,
        COLLECTION3_GEN2,

        COIN,
        DIAMOND,
        BALLOON,
        TIRE,
        BREAD,
        BREAD_MACHINE,
        DISH,
        PLANT,
        ICEBERG,

        STONE_L1,
        STONE3_3 = STONE_L1,
        STONE_L2,

        STATUE_1,
        STATUE4_4 = STATUE_1,
        STATUE_2,
        STATUE_3,

        BULB_1,
        BULB2_3 = BULB_1,
        BULB_2,

        HANOI_L1,
        HANOI3_3 = HANOI_L1,
        HANOI_L2,
        HANOI_L3,

        GIFT_BOX1,
        GIFT4_4 = GIFT_BOX1,
        GIFT_BOX2,
        GIFT_BOX3,

        JAM_BAG1,
        JAM_BOX2_3 = JAM_BAG1,
        JAM_BAG2,
        JAM_BAG3,

        SPECIAL_8,
        ELEMENT_1,
        ELEMENT_2,
        ELEMENT_3,

        SAND_L1,
        SAND_L2,
        SAND_L3,
        JAM,

        CIRRUS_L1,
        CIRRUS3_2 = CIRRUS_L1,
        CIRRUS_L2,
        CIRRUS_L3,

        JELLY_L1,
        JELLY3_3 = JELLY_L1,
        JELLY_L2,

        ICE_1,
        ICE4_4 = ICE_1,
        ICE_2,

        WOOD_1,
        WOOD4_4 = WOOD_1,
        WOOD_2,
        WOOD_3,

        BUBBLE,
    }
}
