namespace TaldaVel
{
    /// <summary>
    /// Which button of an in-game booster an intro highlight binds to: the booster itself or one
    /// of its sub-items.
    /// </summary>
    public enum BoosterPositionType
    {
        TOP,
        SUB_1,
        SUB_2,
    }
}
