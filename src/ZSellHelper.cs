/// <summary>
/// Price types of the furniture tables: iron is the coin price (0), silver the gem price (1).
/// </summary>
public static class ZSellHelper
{
    public const int CostType_Iron = 0;
    public const int CostType_Silver = 1;
}
