/// <summary>
/// Path shape for a flying motion: Bezier curve (0) or straight line (1).
/// </summary>
public enum FlyCurveType
{
    Bezier = 0,
    Line = 1,
}
