/// <summary>
/// Daily task kinds, numbered from 1; most count N occurrences of an action, and two cover monthly
/// sign-in and purchase.
/// </summary>
public enum ZDailyTaskType
{
    ChanllengeNLevels = 1,
    PassNLevels = 2,
    CombineElementsNTimes = 3,
    UsePreBoosterNTimes = 4,
    UseInGameBoosterNTimes = 5,
    MonthlySignIn = 6,
    SendNEnergies = 7,
    UnlockNFurnitures = 8,
    ShareNTimes = 9,
    CostNCoins = 10,
    CostNDiamonds = 11,
    BuyNSpecialFurnitures = 12,
    Purchase = 13,
}
