/// <summary>
/// 资源辅助器接口。
/// </summary>
public interface IResourceHelper 
{
    /// <summary>
    /// 释放资源。
    /// </summary>
    /// <param name="objectToRelease">要释放的资源。</param>
    /// <param name="unloadAllLoadedObjects">是否释放全部已加载的对象。</param>
    void Release(object objectToRelease, bool unloadAllLoadedObjects = true);


    /// <summary>
    /// isGc defaults to true, as does unloadAllLoadedObjects on Release.
    /// </summary>
    void UnloadUnusedAssets(bool isGc=true);
}
