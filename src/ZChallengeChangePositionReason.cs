/// <summary>
/// Reason a challenge position changed, from initial setup to reset.
/// </summary>
public enum ZChallengeChangePositionReason
{
    NONE,
    INIT,
    LEVEL_FINISH,
    GIFT_OPEN,
    RESET
}
