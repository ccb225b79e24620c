/// <summary>
/// 程序表现定义
/// </summary>
public enum WaitType
{
    /// <summary>
    /// 延迟执行
    /// </summary>
    Delay,

    /// <summary>
    /// 强制同步时间
    /// </summary>
    SyncRate,

    /// <summary>
    /// 强制等待
    /// </summary>
    ParticleDelay,

    /// <summary>
    /// 延迟等待执行
    /// </summary>
    DelayToContinue,

    /// <summary>
    /// 心跳
    /// </summary>
    HeartBeat,

    /// <summary>
    /// 重连超时
    /// </summary>
    ReconnectTimeOut,

    /// <summary>
    /// 数量
    /// </summary>
    Max,
}
