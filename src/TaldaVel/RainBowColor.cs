namespace TaldaVel
{
    /// <summary>
    /// Towel colours of a rainbow cake as bits of its mask. None is bit 1, which every mask keeps;
    /// the colours follow in the order of the normal pieces' erase colours 1 to 6, and their names
    /// end the towel sprite names.
    /// </summary>
    [System.Flags]
    public enum RainBowColor
    {
        None = 1,
        Blue = 2,
        Yellow = 4,
        White = 8,
        Green = 16,
        Red = 32,
        Purple = 64,
    }
}
