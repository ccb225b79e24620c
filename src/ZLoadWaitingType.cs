/// <summary>
/// 加载任务等待类型
/// </summary>
public enum ZLoadWaitingType
{
    /// <summary>
    /// None is 0, meaning the task is waiting on nothing.
    /// </summary>
    None = 0,
    WaitForAsset,
    WaitForDependencyAsset,
    WaitForResource
}
