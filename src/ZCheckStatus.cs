/// <summary>
/// File check result that shows whether a file needs an update and in which patch space it is
/// stored.
/// </summary>
public enum ZCheckStatus
{
    //未知
    Unknown,

    //被检查的文件存在，而版本更新的文件对象（有可能来自于资源服务器、媒介等）并不存在
    NeedUpdateAdd,

    //只读补丁空间（主要是StreamingAssets）的文件是否相同
    NeedUpdateReadOnlyChange,

    //读写补丁空间（主要是工作路径）的文件是否相同，不同的表现形式是被检查文件不存在，就绪版本的文件存在
    NeedUpdatReadWriteChange,

    //只读补丁空间中存在
    StorageInReadOnly,

    //读写补丁空间中存在
    StorageInReadWrite,

    //被检查的文件对象不应该被使用
    Disuse,
}
