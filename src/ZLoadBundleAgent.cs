/*
 * Loads a single asset bundle per task into a pool shared with other agents, without loading any
 * asset from it. Start succeeds at once when the bundle is pooled. It waits while the static
 * loading set in ZLoadResourceAgent says another agent is reading it, and otherwise reads it
 * through the helper. Helper events drive the rest: a completed read adds the bundle to the pool
 * and reports success, and an error clears this agent's loading mark and reports failure.
 * Initialize must run before Start so these events reach the agent, and Shutdown removes the same
 * handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载资源包代理。Reads one bundle per task into the shared pool; a bundle already in the pool
/// succeeds at once.
/// </summary>
public class ZLoadBundleAgent : ITaskAgent<ZLoadBundleTask>
{
    private readonly ILoadResourceAgentHelper m_Helper;
    private readonly IResourceHelper m_ResourceHelper;
    /// <summary>
    /// The dictionary is passed in and shared, so bundles pooled here are visible to every agent
    /// given the same one.
    /// </summary>
    private readonly Dictionary<ZAssetBundleName, ZAssetBundleObject> m_AssetBundlePool;
    private readonly string m_ReadOnlyPath;
    private readonly string m_ReadWritePath;
    private readonly string m_DownloadUri;
    private ZLoadBundleTask m_Task;
    private ZLoadWaitingType m_WaitingType;
    /// <summary>
    /// True only while this agent holds the loading mark for its task's bundle, so only the reader
    /// clears that mark.
    /// </summary>
    private bool m_LoadingBundle;

    public ZLoadBundleAgent(ILoadResourceAgentHelper loadResourceAgentHelper, IResourceHelper resourceHelper, Dictionary<ZAssetBundleName, ZAssetBundleObject> assetBundlePool, ZResourceLoader resourceLoader, string readOnlyPath, string readWritePath, string downloadUri)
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
        m_ReadOnlyPath = readOnlyPath;
        m_ReadWritePath = readWritePath;
        m_DownloadUri = downloadUri;
        m_Task = null;
        m_WaitingType = ZLoadWaitingType.None;
        m_LoadingBundle = false;
    }

    public ZLoadBundleTask Task
    {
        get { return m_Task; }
    }

    public void Initialize()
    {
        m_Helper.LoadResourceAgentHelperUpdate += OnLoadResourceAgentHelperUpdate;
        // Reading a file, reading from the cache and parsing bytes all end in the same handler,
        // since each yields the bundle.
        m_Helper.LoadResourceAgentHelperReadFileComplete += OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperReadFileCacheComplete += OnLoadResourceAgentHelperReadFileComplete;
        // Read bytes are not a bundle yet; their handler parses them, and the parse completion
        // arrives at the file handler.
        m_Helper.LoadResourceAgentHelperReadBytesComplete += OnLoadResourceAgentHelperReadBytesComplete;
        m_Helper.LoadResourceAgentHelperParseBytesComplete += OnLoadResourceAgentHelperReadFileComplete;
        m_Helper.LoadResourceAgentHelperError += OnLoadResourceAgentHelperError;
    }

    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        if (m_Task == null)
        {
            return;
        }

        // Duration grows by the elapsed time passed in on each update while a task is held; a
        // waiting agent also checks the bundle again here.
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
        m_Helper.LoadResourceAgentHelperError -= OnLoadResourceAgentHelperError;
    }

    public void Start(ZLoadBundleTask task)
    {
        if (task == null)
        {
            throw new Exception("Task is invalid.");
        }

        m_Task = task;
        m_WaitingType = ZLoadWaitingType.None;
        // Exceptions from the first lookup or from starting the read are reported as a NotReady
        // failure instead of reaching the caller.
        try
        {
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
        // The mark is cleared only when this agent set it, so resetting a waiting agent leaves
        // another agent's read marked.
        if (m_LoadingBundle && m_Task != null)
        {
            ZLoadResourceAgent.SetBundleLoading(m_Task.ResourceInfo.AssetBundleName, false);
        }

        m_LoadingBundle = false;
        m_WaitingType = ZLoadWaitingType.None;
        m_Task = null;
    }

    /// <summary>
    /// Succeeds with the pooled bundle, waits while another agent reads it, or else reads it here
    /// (also when the agent it waited for failed).
    /// </summary>
    private void LoadOrWaitForBundle()
    {
        ZAssetBundleName bundleName = m_Task.ResourceInfo.AssetBundleName;
        ZAssetBundleObject bundle = null;
        if (m_AssetBundlePool.TryGetValue(bundleName, out bundle))
        {
            m_WaitingType = ZLoadWaitingType.None;
            m_Task.OnLoadBundleSuccess(this, bundle.Target, m_Task.Duration);
        }
        else if (ZLoadResourceAgent.IsBundleLoading(bundleName))
        {
            // Update calls this method again each frame until the bundle is pooled or no longer
            // marked as loading.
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
        // Marked before the read starts, so an agent starting the same bundle meanwhile waits
        // rather than reading it too; if the load type is unsupported, the error handler below
        // removes the mark again.
        ZLoadResourceAgent.SetBundleLoading(m_Task.ResourceInfo.AssetBundleName, true);
        m_LoadingBundle = true;
        if (!ZLoadResourceAgent.ReadBundle(m_Helper, m_Task.ResourceInfo, m_ReadOnlyPath, m_ReadWritePath, m_DownloadUri))
        {
            OnLoadResourceAgentHelperError(this, new ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus.TypeError,
                string.Format("Load type '{0}' of bundle '{1}' is not supported.", m_Task.ResourceInfo.LoadType, m_Task.ResourceInfo.AssetBundleName.FullName)));
        }
    }

    private void OnLoadResourceAgentHelperUpdate(object sender, ZLoadResourceAgentHelperUpdateEventArgs e)
    {
        if (m_Task != null)
        {
            m_Task.OnLoadBundleUpdate(this, e.Type, e.Progress);
        }
    }

    private void OnLoadResourceAgentHelperReadBytesComplete(object sender, ZLoadResourceAgentHelperCompleteEventArgs e)
    {
        m_Helper.ParseBytes(e.GetBytes());
    }

    private void OnLoadResourceAgentHelperReadFileComplete(object sender, ZLoadResourceAgentHelperCompleteEventArgs e)
    {
        // AddReadBundle also removes the bundle from the loading set, so waiting agents find it
        // pooled on their next Update.
        m_LoadingBundle = false;
        ZAssetBundleObject bundle = ZLoadResourceAgent.AddReadBundle(m_AssetBundlePool, m_ResourceHelper, m_Task.ResourceInfo.AssetBundleName, e.Resource);
        m_Task.OnLoadBundleSuccess(this, bundle.Target, m_Task.Duration);
    }

    private void OnLoadResourceAgentHelperError(object sender, ZLoadResourceAgentHelperErrorEventArgs e)
    {
        // Clearing the mark lets waiting agents read the bundle themselves on their next Update
        // instead of waiting on a read that has ended.
        if (m_LoadingBundle)
        {
            ZLoadResourceAgent.SetBundleLoading(m_Task.ResourceInfo.AssetBundleName, false);
            m_LoadingBundle = false;
        }

        m_Task.OnLoadBundleFailure(this, e.Status, e.ErrorMessage);
    }
}
