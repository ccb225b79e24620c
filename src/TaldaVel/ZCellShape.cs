namespace TaldaVel
{
    /// <summary>
    /// Slot of a piece inside its cell; ZEraseCell keeps three per layer. Pieces are placed in the
    /// CENTER slot, which the level editor saves as slot 0.
    /// </summary>
    public enum ZCellShape
    {
        CENTER,
        LEFT,
        RIGHT,
    }
}
