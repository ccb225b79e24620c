/*
 * Declares the contract for an asset-bundle loader: coroutine and blocking loads, unloading, state
 * queries, progress and the loaded bundle.
 */
using UnityEngine;

public interface IAssetLoader
{
    /// <summary>
    /// Returns an IEnumerator, so Unity can run it as a coroutine.
    /// </summary>
    System.Collections.IEnumerator Load();
    bool LoadSync();
    void Unload(bool unloadAllLoadedObjects = false);
    bool IsReady();
    bool IsError();
    bool IsLoading();
    bool NeedDownload();

    float Process { get; }
    string Name { get; }
    AssetBundle AssetBundle { get; }
}
