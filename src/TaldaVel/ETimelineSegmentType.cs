namespace TaldaVel
{
    /// <summary>
    /// Segments that start or end on the same tick are handled in this order. Drop comes last, so
    /// its check for an otherwise empty timeline sees every segment started on that tick.
    /// </summary>
    public enum ETimelineSegmentType
    {
        Swap,
        DoubleTap,
        Match,
        MagicExplore,
        MagicTurn,
        Anims,
        NextTick,
        BlockOperation,
        CellBlock,
        Drop,
    }
}
