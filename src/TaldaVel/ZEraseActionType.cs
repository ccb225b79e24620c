namespace TaldaVel
{
    /// <summary>
    /// Board gestures as bits of the EraseSetActionAllowed mask; a value of 0 allows nothing and
    /// ALL allows every gesture.
    /// </summary>
    [System.Flags]
    public enum ZEraseActionType
    {
        TAP = 1,
        DOUBLE_TAP = 2,
        DRAG = 4,
        SLIDE = 8,
        ALL = TAP | DOUBLE_TAP | DRAG | SLIDE,
    }
}
