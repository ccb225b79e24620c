/// <summary>
/// 资源渠道
/// </summary>
public enum ZResourceStatus
{
    /// <summary>
    /// None is -1, so DownloadWait is 0 and the default.
    /// </summary>
    None = -1,

    /// <summary>
    /// 等待下载
    /// </summary>
    DownloadWait,

    /// <summary>
    /// 正在下载
    /// </summary>
    Downloading,

    /// <summary>
    /// 等待缓冲
    /// </summary>
    BundleUnuse,

    /// <summary>
    /// 缓冲完成
    /// </summary>
    BundleReady,

    /// <summary>
    /// Names that callers from another version compare with; nothing here returns them.
    /// </summary>
    Prepared,
    NeedUpdate,
    BundleNew,
    BundleUnprepared,
    LoadFail,
    Initial,
}
