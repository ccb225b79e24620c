namespace TaldaVel
{
    /// <summary>
    /// How a flow ended. The flow reports a won level with moves left as BONUS_TIME, which the map
    /// controller handles as BONUS, so the two are one value.
    /// </summary>
    public enum EraseEndType
    {
        SUCCESS,
        FAILED,
        BONUS,
        BONUS_TIME = BONUS,
    }
}
