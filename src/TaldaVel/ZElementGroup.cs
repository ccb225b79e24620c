namespace TaldaVel
{
    /// <summary>
    /// Behaviour family of a piece, read from the group column of the m3_element table. Its
    /// lower-case name keys the m3_msg and m3_swap tables.
    /// </summary>
    public enum ZElementGroup
    {
        NULL,
        EMPTY,
        NORMAL,
        LINE_H,
        LINE_V,
        BOMB,
        COLOR_ERASE,
        SQUARE_ERASE,
        RAINBOW_CAKE,
        RAINBOW_TOWEL,
        ENERGY_BOMB,
        BOOSTER_COLLECTION,
        COLLECTION,
        COLLECTION_GEN,
        BALLOON,
        BREAD_MACHINE,
        BUBBLE,
        BULB,
        CIRRUS,
        COIN,
        DIAMOND,
        DISH,
        GIFT,
        HANOI,
        ICE,
        ICEBERG,
        JAM_BAG,
        JAM_BOX,
        JELLY,
        SAND,
        STATUE,
        STONE,
        TIRE,
        WOOD,
    }
}
