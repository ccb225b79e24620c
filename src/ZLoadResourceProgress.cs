/// <summary>
/// 资源读取加载过程
/// </summary>
public enum ZLoadResourceProgress
{
    /// <summary>
    /// Stages are numbered from 0 in declaration order, from reading to scene loading.
    /// </summary>
    ReadResource = 0,
    LoadResource,
    LoadAsset,
    LoadScene
}
