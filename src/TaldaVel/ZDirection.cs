namespace TaldaVel
{
    /// <summary>
    /// One step on the board, y growing upward. Each direction is its own bit, so a combined value
    /// such as LEFT|TOP names no step. UP, DOWN and UP_RIGHT are other names for TOP, BOTTOM and
    /// RIGHT_TOP; DOWNWARD is the side a falling piece comes down from, the cell above.
    /// </summary>
    [System.Flags]
    public enum ZDirection
    {
        NONE = 0,
        TOP = 1,
        BOTTOM = 2,
        LEFT_TOP = 4,
        RIGHT_TOP = 8,
        LEFT = 16,
        RIGHT = 32,
        LEFT_BOTTOM = 64,
        RIGHT_BOTTOM = 128,

        UP = TOP,
        DOWN = BOTTOM,
        UP_RIGHT = RIGHT_TOP,
        DOWNWARD = TOP,
    }
}
