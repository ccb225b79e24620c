namespace TaldaVel
{
    /// <summary>
    /// Values of the flag keys in ZEraseElement's common values.
    /// </summary>
    public static class ZErase
    {
        public const int MATCHING_FALSE = 0;
        public const int MATCHING_TRUE = 1;
        public const int FALLING_FALSE = 0;
        public const int FALLING_TRUE = 1;
        public const int FALL_ENDED_FALSE = 0;
        public const int FALL_ENDED_TRUE = 1;
    }
}
