/*
 * The contract for a helper that loads a resource in stages: reading a file, a cached download or
 * raw bytes, parsing bytes, then loading assets. Each stage has its own completion event, and one
 * error event is shared by all stages.
 */
using System;
using UnityEngine;

/// <summary>
/// 加载资源代理辅助器接口。
/// </summary>
public interface ILoadResourceAgentHelper
{
    event EventHandler<ZLoadResourceAgentHelperUpdateEventArgs> LoadResourceAgentHelperUpdate;

    event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadFileComplete;

    event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadBytesComplete;

    event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperParseBytesComplete;

    event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadFileCacheComplete;

    event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperLoadComplete;

    event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperLoadResourceComplete;

    event EventHandler<ZLoadResourceAgentHelperErrorEventArgs> LoadResourceAgentHelperError;

    void ReadFile(string fullPath);

    /// <summary>
    /// The hash picks which cached copy of the download is read.
    /// </summary>
    void ReadFileCache(string downloadUrl, Hash128 hash128);

    void ReadBytes(string fullPath, int loadType);

    void ParseBytes(byte[] bytes);

    void LoadAssetResource(string resourceName, Type assetType, bool isScene);

    /// <summary>
    /// This loads a child asset out of an already loaded resource object.
    /// </summary>
    void LoadAsset(object resource, string resourceChildName, Type assetType, bool isScene);

    /// <summary>
    /// The generic forms return the asset as their result, unlike the void forms.
    /// </summary>
    T LoadAsset<T>(object resource, string resourceChildName) where T : UnityEngine.Object;

    T LoadAssetResource<T>(string resourceName) where T : UnityEngine.Object;

    T InstantiateResource<T>(T obj) where T : UnityEngine.Object;

    /// <summary>
    /// Clears the helper so that it can take its next request.
    /// </summary>
    void Reset();
}
