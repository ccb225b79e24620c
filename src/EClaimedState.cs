/// <summary>
/// 是否领取状态
/// </summary>
public enum EClaimedState
{
    /// <summary>
    /// NotClaimed is -1, so a zeroed field reads as Claimed, not NotClaimed.
    /// </summary>
    NotClaimed = -1, //未领取
    Claimed = 0,     //已领取
    OpenClaimed = 1, //已打开未领取
    WaitClaimed = 2, //等待领取
}
