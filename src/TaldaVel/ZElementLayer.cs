namespace TaldaVel
{
    /// <summary>
    /// Board layers from the top of a cell down: loops run from CIRRUS towards SAND, the layers
    /// that move with a piece come before GUIDE, and MAX sizes the per-cell arrays. The level
    /// editor saves values 1 to 7, the layers that hold pieces.
    /// </summary>
    public enum ZElementLayer
    {
        NULL,
        CIRRUS,
        BUBBLE,
        WOOD,
        ICE,
        JELLY,
        OBJECT,
        SAND,
        SCAFFOLD,
        OVERLAY_CRACK,
        GUIDE,
        GROUND,
        MAX
    }
}
