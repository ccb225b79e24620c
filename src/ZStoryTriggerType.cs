public enum ZStoryTriggerType
{
    /// <summary>
    /// Values are explicit and skip 3, so 3 names no trigger.
    /// </summary>
    GameToHome = 1,
    FteDone = 2,
    Beauty = 4,
    RenameFteDone = 5,
    CoinChange = 6,
    NewRoomUnlocked = 7,
    FurnitureSet = 8,
    FurnitureShown = 9,
}
