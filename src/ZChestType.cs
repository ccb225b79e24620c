/// <summary>
/// Which mode a chest belongs to: level (0) or challenge (1).
/// </summary>
public enum ZChestType
{
    LEVEL=0,
    CHALLENGE=1,
}
