/// <summary>
/// 资源读取模式
/// </summary>
public enum ZLoadType
{
    /// <summary>
    /// 从Resource文件夹中读取
    /// <para>使用时，需要先释放ZResourceModule中缓冲的对象，然后Main会执行循环扫描</para>
    /// <para>1、加载的是Asset，需要生成Prefab</para>
    /// <para>2、加载的是Prefab</para>
    /// </summary>
    LoadResource = 0,

    /// <summary>
    /// 从内存中读取
    /// </summary>
    LoadFormCache,

    /// <summary>
    /// 从文件中读取
    /// </summary>
    LoadFromFile,

    /// <summary>
    /// 从内存二进制流中读取
    /// </summary>
    LoadFromMemory,

    /// <summary>
    /// 从官方加密方式读取
    /// </summary>
    LoadFromMemoryAndQuickDecrypt,

    /// <summary>
    /// 从自定义加密方式读取(这种加密方式才是对的)
    /// </summary>
    LoadFromMemoryAndDecrypt
}
