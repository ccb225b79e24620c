/*
 * Loads one asset per task, either straight from Resources or from an asset bundle kept in a pool
 * shared with other agents. For a bundle asset, Start loads from the pooled bundle if it is there.
 * It waits while the static loading set says another agent is reading it, or else reads the bundle
 * itself, pools it and loads the asset by its child name. After Start, helper events and the
 * Update poll drive the rest: load completion records bundle assets in the asset pool and reports
 * success, and any error clears this agent's loading mark and reports failure. ZLoadBundleAgent
 * uses the static helpers too, so both kinds of agent share one loading set. Initialize must run
 * before Start, and Shutdown unsubscribes the same handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载资源代理。Loads one asset per task: from Resources for LoadResource tasks, otherwise from its
/// bundle, loading the bundle first when no agent has it in the pool yet. A bundle that another
/// agent is already loading is waited for instead of being loaded twice.
/// </summary>
public class ZLoadResourceAgent : ITaskAgent<ZLoadResourceTaskBase>
{
    /// <summary>
    /// Names of bundles that some agent is reading right now; being static, it spans every agent
    /// instance in the process.
    /// </summary>
    private static readonly HashSet<ZAssetBundleName> s_LoadingBundleNames = new HashSet<ZAssetBundleName>();

    private readonly ILoadResourceAgentHelper m_Helper;
    private readonly IResourceHelper m_ResourceHelper;
    private readonly Dictionary<ZAssetBundleName, ZAssetBundleObject> m_AssetBundlePool;
    /// <summary>
    /// Loaded bundle assets by asset name; a later load of the same name replaces the entry.
    /// </summary>
    private readonly Dictionary<string, ZAssetObject> m_AssetPool;
    private readonly string m_ReadOnlyPath;
    private readonly string m_ReadWritePath;
    private readonly string m_DownloadUri;
    private ZLoadResourceTaskBase m_Task;
    private ZLoadWaitingType m_WaitingType;
    /// <summary>
    /// True only while this agent holds the loading mark for its task's bundle.
    /// </summary>
    private bool m_LoadingBundle;

    public ZLoadResourceAgent(ILoadResourceAgentHelper loadResourceAgentHelper, IResourceHelper resourceHelper, Dictionary<ZAssetBundleName, ZAssetBundleObject> assetBundlePool, Dictionary<string, ZAssetObject> assetPool, ZResourceLoader resourceLoader, string readOnlyPath, string readWritePath, string downloadUri)
    {
        if (loadResourceAgentHelper == null)
        {
            throw new Exception("Load resource agent helper is invalid.");
        }

        if (resourceHelper == null)
        {
            throw new Exception("Resource helper is invalid.");
        }

        m_Helper = loadResourceAgentHelper;
        m_ResourceHelper = resourceHelper;
        m_AssetBundlePool = assetBundlePool;
        m_AssetPool = assetPool;
        m_ReadOnlyPath = readOnlyPath;
        m_ReadWritePath = readWritePath;
        m_DownloadUri = downloadUri;
        m_Task = null;
        m_WaitingType = ZLoadWaitingType.None;
        m_LoadingBundle = false;
    }

    public ZLoadResourceTaskBase Task
    {
        get { return m_Task; }
    }

    /// <summary>
    /// Shared by the resource and bundle agents, so a bundle is read by one agent at a time.
    /// </summary>
    public static bool IsBundleLoading(ZAssetBundleName bundleName)
    {
        return s_LoadingBundleNames.Contains(bundleName);
    }

    /// <summary>
    /// HashSet Add and Remove ignore duplicates and absent names, so marking twice or clearing an
    /// unmarked bundle does nothing.
    /// </summary>
    public static void SetBundleLoading(ZAssetBundleName bundleName, bool loading)
    {
        if (loading)
        {
            s_LoadingBundleNames.Add(bundleName);
        }
        else
        {
            s_LoadingBundleNames.Remove(bundleName);
        }
    }

    /// <summary>
    /// A read bundle goes into the shared pool and is no longer loading. When another agent pooled
    /// it first, the new copy is released and the pooled one is returned.
    /// </summary>
    public static ZAssetBundleObject AddReadBundle(Dictionary<ZAssetBundleName, ZAssetBundleObject> assetBundlePool, IResourceHelper resourceHelper, ZAssetBundleName bundleName, object resource)
    {
        // The mark is cleared even when the bundle turns out to be pooled already.
        SetBundleLoading(bundleName, false);
        ZAssetBundleObject bundle = null;
        if (assetBundlePool.TryGetValue(bundleName, out bundle))
        {
            // Keeps a single pooled object per bundle name; the duplicate resource is handed to
            // the helper to release.
            resourceHelper.Release(resource, false);
        }
        else
        {
            bundle = new ZAssetBundleObject(bundleName.FullName, resource, resourceHelper);
            assetBundlePool.Add(bundleName, bundle);
        }

        return bundle;
    }

    /// <summary>
    /// Reads the bundle of info with the helper, by its load type: a file for LoadFromFile, Unity's
    /// cache for LoadFormCache, bytes for LoadFromMemory. Returns false for the other types.
    /// </summary>
    public static bool ReadBundle(ILoadResourceAgentHelper helper, ZAssetBundleInfo info, string readOnlyPath, string readWritePath, string downloadUri)
    {
        string fileName = info.AssetBundleName.FullName;
        // StorageInReadOnly picks the read-only or read-write root for the file and memory reads.
        string fullPath = ZPath.GetCombinePath(info.StorageInReadOnly ? readOnlyPath : readWritePath, fileName);
        switch (info.LoadType)
        {
            case ZLoadType.LoadFromFile:
                helper.ReadFile(fullPath);
                return true;
            case ZLoadType.LoadFormCache:
                // The cache read uses the download URI instead of the local path, with the
                // bundle's Hash128 for the cache lookup.
                helper.ReadFileCache(ZPath.GetCombinePath(downloadUri, fileName), info.ResourceHash128);
                return true;
            case ZLoadType.LoadFromMemory:
                // The load type itself is passed on as an int.
                helper.ReadBytes(fullPath, (int)info.LoadType);
                return true;
        }

        return false;
    }

    public void Initialize()
    {
        m_Helper.LoadResourceAgentHelperUpdate += OnLoadResourceAgentHelperUpdate;
        // Read completions of file, cache and parsed bytes share one handler; read bytes first go
        // through ParseBytes.
        m_Helper.LoadResourceAgentHelperReadFileComplete += OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperReadFileCacheComplete += OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperReadBytesComplete += OnLoadResourceAgentHelperReadBytesComplete;
        m_Helper.LoadResourceAgentHelperParseBytesComplete += OnLoadResourceAgentHelperReadFileComplete;
        // Asset loads from a bundle and from Resources also share one handler, which tells them
        // apart by the task's load type.
        m_Helper.LoadResourceAgentHelperLoadComplete += OnLoadResourceAgentHelperLoadComplete;
        m_Helper.LoadResourceAgentHelperLoadResourceComplete += OnLoadResourceAgentHelperLoadComplete;
        m_Helper.LoadResourceAgentHelperError += OnLoadResourceAgentHelperError;
    }

    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        if (m_Task == null)
        {
            return;
        }

        // While a task is held its Duration grows each update, and a waiting agent checks the
        // bundle again here until it is pooled or no longer marked.
        m_Task.Duration += realElapseSeconds;
        if (m_WaitingType == ZLoadWaitingType.WaitForResource)
        {
            LoadOrWaitForBundle();
        }
    }

    public void Shutdown()
    {
        Reset();
        m_Helper.LoadResourceAgentHelperUpdate -= OnLoadResourceAgentHelperUpdate;
        m_Helper.LoadResourceAgentHelperReadFileComplete -= OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperReadFileCacheComplete -= OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperReadBytesComplete -= OnLoadResourceAgentHelperReadBytesComplete;
        m_Helper.LoadResourceAgentHelperParseBytesComplete -= OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperLoadComplete -= OnLoadResourceAgentHelperLoadComplete;
        m_Helper.LoadResourceAgentHelperLoadResourceComplete -= OnLoadResourceAgentHelperLoadComplete;
        m_Helper.LoadResourceAgentHelperError -= OnLoadResourceAgentHelperError;
    }

    public void Start(ZLoadResourceTaskBase task)
    {
        if (task == null)
        {
            throw new Exception("Task is invalid.");
        }

        m_Task = task;
        m_WaitingType = ZLoadWaitingType.None;
        try
        {
            // Resources loads skip the bundle pool and loading set entirely; the helper's load
            // completion goes straight to the success path.
            if (m_Task.ResourceInfo.LoadType == ZLoadType.LoadResource)
            {
                m_Helper.LoadAssetResource(m_Task.AssetName, m_Task.AssetType, m_Task.IsScene);
                return;
            }

            LoadOrWaitForBundle();
        }
        catch (Exception exception)
        {
            OnLoadResourceAgentHelperError(this, new ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus.NotReady, exception.Message));
        }
    }

    public void Reset()
    {
        m_Helper.Reset();
        // Only the agent that set the mark clears it, so a waiting agent's reset leaves the
        // reader's mark in place.
        if (m_LoadingBundle && m_Task != null)
        {
            SetBundleLoading(m_Task.ResourceInfo.AssetBundleName, false);
        }

        m_LoadingBundle = false;
        m_WaitingType = ZLoadWaitingType.None;
        m_Task = null;
    }

    /// <summary>
    /// Loads the asset from the pooled bundle, waits while another agent reads the bundle, or
    /// else reads it here (also when the agent it waited for failed).
    /// </summary>
    private void LoadOrWaitForBundle()
    {
        ZAssetBundleName bundleName = m_Task.ResourceInfo.AssetBundleName;
        ZAssetBundleObject bundle = null;
        if (m_AssetBundlePool.TryGetValue(bundleName, out bundle))
        {
            m_WaitingType = ZLoadWaitingType.None;
            LoadAssetFromBundle(bundle);
        }
        else if (IsBundleLoading(bundleName))
        {
            // Update calls this again each frame until the bundle is pooled or unmarked.
            m_WaitingType = ZLoadWaitingType.WaitForResource;
        }
        else
        {
            m_WaitingType = ZLoadWaitingType.None;
            StartReadBundle();
        }
    }

    private void StartReadBundle()
    {
        // Marked before the read starts so an agent starting the same bundle meanwhile waits; on
        // an unsupported load type the error handler removes the mark, because m_LoadingBundle is
        // already true.
        SetBundleLoading(m_Task.ResourceInfo.AssetBundleName, true);
        m_LoadingBundle = true;
        if (!ReadBundle(m_Helper, m_Task.ResourceInfo, m_ReadOnlyPath, m_ReadWritePath, m_DownloadUri))
        {
            OnLoadResourceAgentHelperError(this, new ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus.TypeError,
                string.Format("Load type '{0}' of bundle '{1}' is not supported.", m_Task.ResourceInfo.LoadType, m_Task.ResourceInfo.AssetBundleName.FullName)));
        }
    }

    private void LoadAssetFromBundle(ZAssetBundleObject bundle)
    {
        // A bundle asset is looked up by its child name, so without one the task fails with
        // ChildAssetError and the helper is not called.
        if (string.IsNullOrEmpty(m_Task.ResourceChildName))
        {
            m_Task.OnLoadAssetFailure(this, ZLoadResourceStatus.ChildAssetError, string.Format("Asset '{0}' has no child name.", m_Task.AssetName));
            return;
        }

        m_Helper.LoadAsset(bundle.Target, m_Task.ResourceChildName, m_Task.AssetType, m_Task.IsScene);
    }

    private void OnLoadResourceAgentHelperUpdate(object sender, ZLoadResourceAgentHelperUpdateEventArgs e)
    {
        if (m_Task != null)
        {
            m_Task.OnLoadAssetUpdate(this, e.Type, e.Progress);
        }
    }

    private void OnLoadResourceAgentHelperReadBytesComplete(object sender, ZLoadResourceAgentHelperCompleteEventArgs e)
    {
        m_Helper.ParseBytes(e.GetBytes());
    }

    /// <summary>
    /// The bundle is read: it goes into the shared pool and the asset is loaded from it.
    /// </summary>
    private void OnLoadResourceAgentHelperReadFileComplete(object sender, ZLoadResourceAgentHelperCompleteEventArgs e)
    {
        // Cleared here because AddReadBundle removes the mark itself.
        m_LoadingBundle = false;
        ZAssetBundleObject bundle = AddReadBundle(m_AssetBundlePool, m_ResourceHelper, m_Task.ResourceInfo.AssetBundleName, e.Resource);
        LoadAssetFromBundle(bundle);
    }

    private void OnLoadResourceAgentHelperLoadComplete(object sender, ZLoadResourceAgentHelperCompleteEventArgs e)
    {
        // Only bundle assets go into the asset pool, paired with their bundle's target, or with
        // null if the bundle is not pooled; Resources assets are reported without being pooled.
        if (m_Task.ResourceInfo.LoadType != ZLoadType.LoadResource)
        {
            ZAssetBundleObject bundle = null;
            m_AssetBundlePool.TryGetValue(m_Task.ResourceInfo.AssetBundleName, out bundle);
            m_AssetPool[m_Task.AssetName] = new ZAssetObject(m_Task.AssetName, e.Resource, null, bundle != null ? bundle.Target : null);
        }

        m_Task.OnLoadAssetSuccess(this, e.Resource, m_Task.Duration);
    }

    private void OnLoadResourceAgentHelperError(object sender, ZLoadResourceAgentHelperErrorEventArgs e)
    {
        // Clearing the mark lets waiting agents read the bundle themselves on their next Update; a
        // failure while loading the asset itself leaves the pooled bundle in place.
        if (m_LoadingBundle)
        {
            SetBundleLoading(m_Task.ResourceInfo.AssetBundleName, false);
            m_LoadingBundle = false;
        }

        m_Task.OnLoadAssetFailure(this, e.Status, e.ErrorMessage);
    }
}
