namespace TaldaVel
{
    /// <summary>
    /// Settings of a square piece combined with a line or a bomb: how many planes fly, the message
    /// they land and the delay in segments.
    /// </summary>
    public class SquareCombErase
    {
        public uint delay;
        public int flyCount;
        public string msg;
    }
}
