/*
 * Two editor enums with implicit values: thirteen element groups from Cell at 0 to Other at 12,
 * and ten layers from Object at 0 to Other at 9.
 */
namespace TaldaVelEditor
{
    public enum Editor_Element_Group
    {
        Cell,
        Normal,
        Booster,
        EnergyBomb,
        Collection,
        Stone,
        Statue,
        Bulb,
        Hanoi,
        RainBowCake,
        GiftBox,
        JamBag,
        Other
    }

    public enum Editor_Layer
    {
        Object,
        Sand,
        Cirrus,
        Jelly,
        Ice,
        Wood,
        Bubble,
        WormHole,
        Weight,
        Other
    }
}
