/// <summary>
/// Events that can trigger a story, numbered from 1 to 9.
/// </summary>
public enum ZStoryTriggerType
{
    GameToHome = 1,
    FteDone = 2,
    PreStoryPassed = 3,
    Beauty = 4,
    RenameFteDone = 5,
    CoinChange = 6,
    NewRoomUnlocked = 7,
    FurnitureSet = 8,
    FurnitureShown = 9,
}
