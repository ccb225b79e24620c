/*
 * Maps board element kinds to level goal kinds, and goal kinds to the board layer their elements
 * sit on. GetTarget folds element variants into one goal, so any of the three STATUE elements
 * counts toward a single STATUE goal. GetTargetLayer, an extension method, can then be applied to
 * that result to find the layer holding the goal. Kinds with no case fall through to NULL in both
 * maps.
 */
namespace TaldaVel
{
    public static class ZTargetHelper
    {
        /// <summary>
        /// Any element name without a case here yields ZLvTarget.NULL, so a new element enum value
        /// needs a case added or it counts toward no goal.
        /// </summary>
        public static ZLvTarget GetTarget(ZElementName e)
        {
            switch (e)
            {
                case ZElementName.DIAMOND:
                    return ZLvTarget.DIAMOND;

                case ZElementName.JAM:
                    return ZLvTarget.JAM;

                // Numbered variants of one item share a goal, so COLLECTION1, COLLECTION2 and
                // COLLECTION3 all add to the same COLLECTION count rather than to separate ones.
                case ZElementName.COLLECTION1:
                case ZElementName.COLLECTION2:
                case ZElementName.COLLECTION3:
                    return ZLvTarget.COLLECTION;

                case ZElementName.BREAD:
                // The bread machine element counts toward the same BREAD goal as bread itself.
                case ZElementName.BREAD_MACHINE:
                    return ZLvTarget.BREAD;

                case ZElementName.BULB_1:
                case ZElementName.BULB_2:
                    return ZLvTarget.BULB;

                case ZElementName.PLANT:
                    return ZLvTarget.PLANT;

                case ZElementName.TOWEL:
                    return ZLvTarget.TOWEL;

                case ZElementName.STATUE_1:
                case ZElementName.STATUE_2:
                case ZElementName.STATUE_3:
                    return ZLvTarget.STATUE;

                case ZElementName.BUBBLE:
                    return ZLvTarget.BUBBLE;

                case ZElementName.NORMAL_A:
                    return ZLvTarget.NORMAL_A;

                case ZElementName.NORMAL_B:
                    return ZLvTarget.NORMAL_B;

                case ZElementName.NORMAL_C:
                    return ZLvTarget.NORMAL_C;

                case ZElementName.NORMAL_D:
                    return ZLvTarget.NORMAL_D;

                case ZElementName.NORMAL_E:
                    return ZLvTarget.NORMAL_E;

                case ZElementName.NORMAL_F:
                    return ZLvTarget.NORMAL_F;

                // Sand at any of its three levels maps to the one SAND goal, which GetTargetLayer
                // places on the SAND layer rather than the OBJECT layer.
                case ZElementName.SAND_L1:
                case ZElementName.SAND_L2:
                case ZElementName.SAND_L3:
                    return ZLvTarget.SAND;

                case ZElementName.TIRE:
                    return ZLvTarget.TIRE;

                case ZElementName.BALLOON:
                    return ZLvTarget.BALLOON;

                case ZElementName.COIN:
                    return ZLvTarget.COIN;
            }
            return ZLvTarget.NULL;
        }

        /// <summary>
        /// Called as target.GetTargetLayer() on a ZLvTarget; it pairs with GetTarget so an element
        /// can be traced to its goal and then to that goal's layer.
        /// </summary>
        public static ZElementLayer GetTargetLayer(this ZLvTarget t)
        {
            switch (t)
            {
                case ZLvTarget.NORMAL_A:
                case ZLvTarget.NORMAL_B:
                case ZLvTarget.NORMAL_C:
                case ZLvTarget.NORMAL_D:
                case ZLvTarget.NORMAL_E:
                case ZLvTarget.NORMAL_F:
                case ZLvTarget.COLLECTION:
                case ZLvTarget.BALLOON:
                case ZLvTarget.COIN:
                case ZLvTarget.BREAD:
                case ZLvTarget.TIRE:
                case ZLvTarget.DIAMOND:
                case ZLvTarget.BULB:
                case ZLvTarget.PLANT:
                case ZLvTarget.TOWEL:
                case ZLvTarget.STATUE:
                    return ZElementLayer.OBJECT;

                case ZLvTarget.SAND:
                // JAM sits on the SAND layer together with SAND rather than on OBJECT, although
                // its element maps to a separate JAM goal.
                case ZLvTarget.JAM:
                    return ZElementLayer.SAND;

                case ZLvTarget.BUBBLE:
                    return ZElementLayer.BUBBLE;
            }
            // ZLvTarget.NULL and any goal without a case here return ZElementLayer.NULL.
            return ZElementLayer.NULL;
        }
    }
}
