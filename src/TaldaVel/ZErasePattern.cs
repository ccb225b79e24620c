/*
 * Pairs a pattern name with its cell coordinates and a center coordinate.
 */
namespace TaldaVel{
    public class ZErasePattern
{
    public PatternName name;
    public ZCoordinate[] elements;
    public ZCoordinate center;
}
}
