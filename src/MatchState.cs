/// <summary>
/// HasSymbolAndMatch is 3, which is the bitwise OR of HasSymbol and HasMatch.
/// </summary>
internal enum MatchState
{
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3,
}
