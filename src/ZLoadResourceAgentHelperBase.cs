/*
 * Declares, as an abstract MonoBehaviour, the contract a load-resource helper component fulfils:
 * methods that read a file, a cached download or raw bytes, parse bytes, and load assets or
 * scenes, plus one event per stage and one for errors. Being a MonoBehaviour, a concrete helper
 * lives as a component on a GameObject rather than being created with new.
 */
using System;
using UnityEngine;

public abstract class ZLoadResourceAgentHelperBase : MonoBehaviour, ILoadResourceAgentHelper
{
    public abstract event EventHandler<ZLoadResourceAgentHelperUpdateEventArgs> LoadResourceAgentHelperUpdate;

    public abstract event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadFileComplete;

    public abstract event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadBytesComplete;

    public abstract event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperParseBytesComplete;

    public abstract event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadFileCacheComplete;

    public abstract event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperLoadComplete;

    public abstract event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperLoadResourceComplete;

    public abstract event EventHandler<ZLoadResourceAgentHelperErrorEventArgs> LoadResourceAgentHelperError;

    /// <summary>
    /// The void operations return nothing, so their outcomes can only reach callers through the
    /// events above.
    /// </summary>
    public abstract void ReadFile(string fullPath);

    public abstract void ReadFileCache(string downloadUrl, Hash128 hash128);

    public abstract void ReadBytes(string fullPath, int loadType);

    public abstract void ParseBytes(byte[] bytes);

    public abstract void LoadAssetResource(string resourceName, Type assetType, bool isScene);

    public abstract void LoadAsset(object resource, string resourceChildName, Type assetType, bool isScene);

    /// <summary>
    /// The generic overloads, by contrast, hand back the typed object directly to the caller.
    /// </summary>
    public abstract T LoadAsset<T>(object resource, string resourceChildName) where T : UnityEngine.Object;

    public abstract T LoadAssetResource<T>(string resourceName) where T : UnityEngine.Object;

    public abstract T InstantiateResource<T>(T obj) where T : UnityEngine.Object;

    public abstract void Reset();
}
