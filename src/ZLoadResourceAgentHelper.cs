/*
 * Defines the event-argument types and a helper that loads asset bundles and assets for callers
 * that listen to its events. ReadFile, ReadFileCache and ReadBytes start long reads, using
 * AssetBundle.LoadFromFileAsync or UnityWebRequest, and Update polls them until they are done.
 * ParseBytes and the non-generic load calls do their work at once but park the outcome in pending
 * fields. Each frame, Update checks the file request, then the web request, then pending results,
 * so more than one event can fire in a frame. The generic load and instantiate methods return
 * their results directly and raise no events.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Progress report. In this file only ReadResource is sent, and only with a value above 0, because
/// UpdateProgress starts from 0 and reports increases only.
/// </summary>
public class ZLoadResourceAgentHelperUpdateEventArgs : EventArgs
{
    public ZLoadResourceAgentHelperUpdateEventArgs(ZLoadResourceProgress type, float progress)
    {
        Type = type;
        Progress = progress;
    }

    public ZLoadResourceProgress Type
    {
        get;
        private set;
    }

    public float Progress
    {
        get;
        private set;
    }
}

/// <summary>
/// Carries either downloaded bytes plus the load type given to ReadBytes, or a loaded object. The
/// constructor that is not used leaves its fields at null or zero.
/// </summary>
public class ZLoadResourceAgentHelperCompleteEventArgs : EventArgs
{
    private readonly byte[] m_Bytes;

    public ZLoadResourceAgentHelperCompleteEventArgs(byte[] bytes, int loadType)
    {
        m_Bytes = bytes;
        LoadType = loadType;
    }

    public ZLoadResourceAgentHelperCompleteEventArgs(object obj)
    {
        Resource = obj;
    }

    public int LoadType
    {
        get;
        private set;
    }

    public byte[] GetBytes()
    {
        return m_Bytes;
    }

    public object Resource
    {
        get;
        private set;
    }
}

public class ZLoadResourceAgentHelperErrorEventArgs : EventArgs
{
    /// <summary>
    /// The status gives the kind of failure. The message names the file path, URL or asset
    /// involved.
    /// </summary>
    public ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus status, string errorMessage)
    {
        Status = status;
        ErrorMessage = errorMessage;
    }

    public ZLoadResourceStatus Status
    {
        get;
        private set;
    }

    public string ErrorMessage
    {
        get;
        private set;
    }
}

/// <summary>
/// 加载资源代理辅助器。Every load starts at the call and reports through its event from Update on
/// a later frame, one operation at a time; Reset drops the pending one without an event.
/// </summary>
public class ZLoadResourceAgentHelper : ZLoadResourceAgentHelperBase, IDisposable
{
    /// <summary>
    /// Only the progress handler is null-checked before it is raised. The others are invoked
    /// directly, so each event that a started load can raise needs a subscriber by the time Update
    /// delivers it.
    /// </summary>
    private EventHandler<ZLoadResourceAgentHelperUpdateEventArgs> m_LoadResourceAgentHelperUpdateEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_LoadResourceAgentHelperReadFileCompleteEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_LoadResourceAgentHelperReadBytesCompleteEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_LoadResourceAgentHelperParseBytesCompleteEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_LoadResourceAgentHelperReadFileCacheCompleteEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_LoadResourceAgentHelperLoadCompleteEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_LoadResourceAgentHelperLoadResourceCompleteEventHandler = null;
    private EventHandler<ZLoadResourceAgentHelperErrorEventArgs> m_LoadResourceAgentHelperErrorEventHandler = null;

    /// <summary>
    /// Kept only to name the file in the error message when the bundle comes back null.
    /// </summary>
    private string m_FileFullPath = null;
    private AssetBundleCreateRequest m_FileAssetBundleCreateRequest = null;
    /// <summary>
    /// Shared by ReadFileCache and ReadBytes. m_ReadCache tells UpdateUnityWebRequest which of the
    /// two started the request held here.
    /// </summary>
    private UnityWebRequest m_UnityWebRequest = null;
    private bool m_ReadCache = false;
    private int m_ReadBytesLoadType = 0;
    /// <summary>
    /// Result of a synchronous call, held until UpdatePending raises it. The handler is chosen at
    /// the time of the call, not at delivery.
    /// </summary>
    private EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> m_PendingCompleteEventHandler = null;
    private ZLoadResourceAgentHelperCompleteEventArgs m_PendingCompleteEventArgs = null;
    private ZLoadResourceAgentHelperErrorEventArgs m_PendingErrorEventArgs = null;
    /// <summary>
    /// Highest progress reported so far. Only Reset sets it back to 0, so once a load reaches 1,
    /// later loads report no progress until Reset is called.
    /// </summary>
    private float m_LastProgress = 0f;
    private bool m_Disposed = false;

    public override event EventHandler<ZLoadResourceAgentHelperUpdateEventArgs> LoadResourceAgentHelperUpdate
    {
        add { m_LoadResourceAgentHelperUpdateEventHandler += value; }
        remove { m_LoadResourceAgentHelperUpdateEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadFileComplete
    {
        add { m_LoadResourceAgentHelperReadFileCompleteEventHandler += value; }
        remove { m_LoadResourceAgentHelperReadFileCompleteEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadBytesComplete
    {
        add { m_LoadResourceAgentHelperReadBytesCompleteEventHandler += value; }
        remove { m_LoadResourceAgentHelperReadBytesCompleteEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperParseBytesComplete
    {
        add { m_LoadResourceAgentHelperParseBytesCompleteEventHandler += value; }
        remove { m_LoadResourceAgentHelperParseBytesCompleteEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperReadFileCacheComplete
    {
        add { m_LoadResourceAgentHelperReadFileCacheCompleteEventHandler += value; }
        remove { m_LoadResourceAgentHelperReadFileCacheCompleteEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperLoadComplete
    {
        add { m_LoadResourceAgentHelperLoadCompleteEventHandler += value; }
        remove { m_LoadResourceAgentHelperLoadCompleteEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> LoadResourceAgentHelperLoadResourceComplete
    {
        add { m_LoadResourceAgentHelperLoadResourceCompleteEventHandler += value; }
        remove { m_LoadResourceAgentHelperLoadResourceCompleteEventHandler -= value; }
    }

    public override event EventHandler<ZLoadResourceAgentHelperErrorEventArgs> LoadResourceAgentHelperError
    {
        add { m_LoadResourceAgentHelperErrorEventHandler += value; }
        remove { m_LoadResourceAgentHelperErrorEventHandler -= value; }
    }

    public override void ReadFile(string fullPath)
    {
        m_FileFullPath = fullPath;
        // Completion, failure and progress of this request are picked up by
        // UpdateFileAssetBundleCreateRequest.
        m_FileAssetBundleCreateRequest = AssetBundle.LoadFromFileAsync(fullPath);
    }

    public override void ReadFileCache(string downloadUrl, Hash128 hash128)
    {
        m_ReadCache = true;
        // Hash-versioned request: Unity serves the bundle from its cache when this hash is stored
        // there and downloads it otherwise. The final 0 is the CRC, which Unity treats as no
        // check.
        m_UnityWebRequest = UnityWebRequest.GetAssetBundle(downloadUrl, hash128, 0);
        m_UnityWebRequest.Send();
    }

    public override void ReadBytes(string fullPath, int loadType)
    {
        m_ReadCache = false;
        // Stored so the completion event can return the load type alongside the bytes.
        m_ReadBytesLoadType = loadType;
        // ZPath.GetRemotePath turns the path into the request URI. The response body is delivered
        // as raw bytes, not as a bundle.
        m_UnityWebRequest = UnityWebRequest.Get(ZPath.GetRemotePath(fullPath));
        m_UnityWebRequest.Send();
    }

    public override void ParseBytes(byte[] bytes)
    {
        // Runs synchronously, yet the result or error still waits for the next Update to be
        // raised.
        AssetBundle assetBundle = AssetBundle.LoadFromMemory(bytes);
        if (assetBundle == null)
        {
            SetPendingError(ZLoadResourceStatus.NotReady, "Can not parse asset bundle from memory.");
            return;
        }

        SetPendingComplete(m_LoadResourceAgentHelperParseBytesCompleteEventHandler, assetBundle);
    }

    /// <summary>
    /// Loads synchronously from a Resources folder. Scenes and missing assets become pending errors
    /// with different statuses.
    /// </summary>
    public override void LoadAssetResource(string resourceName, Type assetType, bool isScene)
    {
        if (isScene)
        {
            SetPendingError(ZLoadResourceStatus.SceneAssetError, string.Format("Can not load scene '{0}' as a resource.", resourceName));
            return;
        }

        UnityEngine.Object asset = Resources.Load(resourceName, assetType);
        if (asset == null)
        {
            SetPendingError(ZLoadResourceStatus.NotExist, string.Format("Can not load asset '{0}' from Resources.", resourceName));
            return;
        }

        SetPendingComplete(m_LoadResourceAgentHelperLoadResourceCompleteEventHandler, asset);
    }

    public override void LoadAsset(object resource, string resourceChildName, Type assetType, bool isScene)
    {
        // The resource must be a loaded AssetBundle, such as the Resource of a ReadFile,
        // ReadFileCache or ParseBytes completion event.
        AssetBundle assetBundle = resource as AssetBundle;
        if (assetBundle == null)
        {
            SetPendingError(ZLoadResourceStatus.TypeError, "Can not load asset bundle from loaded resource which is not an asset bundle.");
            return;
        }

        if (isScene)
        {
            SetPendingError(ZLoadResourceStatus.SceneAssetError, string.Format("Can not load scene '{0}' from asset bundle.", resourceChildName));
            return;
        }

        UnityEngine.Object asset = assetBundle.LoadAsset(resourceChildName, assetType);
        if (asset == null)
        {
            SetPendingError(ZLoadResourceStatus.ChildAssetError, string.Format("Can not load asset '{0}' from asset bundle '{1}'.", resourceChildName, assetBundle.name));
            return;
        }

        SetPendingComplete(m_LoadResourceAgentHelperLoadCompleteEventHandler, asset);
    }

    /// <summary>
    /// Synchronous variant: it returns null both when resource is not an AssetBundle and when the
    /// bundle has no such asset, and it raises no event.
    /// </summary>
    public override T LoadAsset<T>(object resource, string resourceChildName)
    {
        AssetBundle assetBundle = resource as AssetBundle;
        if (assetBundle == null)
        {
            return null;
        }

        return assetBundle.LoadAsset<T>(resourceChildName);
    }

    public override T LoadAssetResource<T>(string resourceName)
    {
        return Resources.Load<T>(resourceName);
    }

    /// <summary>
    /// Clones through the inherited Instantiate and casts the copy back to T.
    /// </summary>
    public override T InstantiateResource<T>(T obj)
    {
        return Instantiate(obj) as T;
    }

    /// <summary>
    /// Cancels without raising events. The web request is disposed, the file request reference is
    /// dropped, and pending results and progress are cleared.
    /// </summary>
    public override void Reset()
    {
        m_FileFullPath = null;
        m_FileAssetBundleCreateRequest = null;
        if (m_UnityWebRequest != null)
        {
            m_UnityWebRequest.Dispose();
            m_UnityWebRequest = null;
        }

        m_ReadCache = false;
        m_ReadBytesLoadType = 0;
        m_PendingCompleteEventHandler = null;
        m_PendingCompleteEventArgs = null;
        m_PendingErrorEventArgs = null;
        m_LastProgress = 0f;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// m_Disposed makes repeated Dispose calls run Reset only once.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (m_Disposed)
        {
            return;
        }

        if (disposing)
        {
            Reset();
        }

        m_Disposed = true;
    }

    /// <summary>
    /// Only one pending completion is held, so a second synchronous call before the next Update
    /// overwrites the first.
    /// </summary>
    private void SetPendingComplete(EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> eventHandler, object resource)
    {
        m_PendingCompleteEventHandler = eventHandler;
        m_PendingCompleteEventArgs = new ZLoadResourceAgentHelperCompleteEventArgs(resource);
    }

    private void SetPendingError(ZLoadResourceStatus status, string errorMessage)
    {
        // Likewise, a later error replaces an earlier one that has not yet been delivered.
        m_PendingErrorEventArgs = new ZLoadResourceAgentHelperErrorEventArgs(status, errorMessage);
    }

    private void UpdateProgress(float progress)
    {
        if (progress > m_LastProgress)
        {
            m_LastProgress = progress;
            if (m_LoadResourceAgentHelperUpdateEventHandler != null)
            {
                m_LoadResourceAgentHelperUpdateEventHandler(this, new ZLoadResourceAgentHelperUpdateEventArgs(ZLoadResourceProgress.ReadResource, progress));
            }
        }
    }

    private void Update()
    {
        // Order decides what fires first in a frame: the file result, then the web result, then a
        // pending result.
        UpdateFileAssetBundleCreateRequest();
        UpdateUnityWebRequest();
        UpdatePending();
    }

    private void UpdateFileAssetBundleCreateRequest()
    {
        if (m_FileAssetBundleCreateRequest == null)
        {
            return;
        }

        if (!m_FileAssetBundleCreateRequest.isDone)
        {
            // While loading, each frame forwards Unity's progress, which raises an event only when
            // it has grown.
            UpdateProgress(m_FileAssetBundleCreateRequest.progress);
            return;
        }

        // Both fields are cleared before any handler runs, so a handler may start a new ReadFile
        // without its request being wiped.
        AssetBundle assetBundle = m_FileAssetBundleCreateRequest.assetBundle;
        string fullPath = m_FileFullPath;
        m_FileAssetBundleCreateRequest = null;
        m_FileFullPath = null;
        if (assetBundle == null)
        {
            m_LoadResourceAgentHelperErrorEventHandler(this, new ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus.NotExist, string.Format("Can not load asset bundle '{0}' from file.", fullPath)));
            return;
        }

        // Progress is forced to 1 so listeners see completion even when the last polled value was
        // lower.
        UpdateProgress(1f);
        m_LoadResourceAgentHelperReadFileCompleteEventHandler(this, new ZLoadResourceAgentHelperCompleteEventArgs(assetBundle));
    }

    private void UpdateUnityWebRequest()
    {
        if (m_UnityWebRequest == null)
        {
            return;
        }

        if (!m_UnityWebRequest.isDone)
        {
            UpdateProgress(m_UnityWebRequest.downloadProgress);
            return;
        }

        // The field is cleared before handlers run, so a handler can start another web read.
        UnityWebRequest request = m_UnityWebRequest;
        m_UnityWebRequest = null;
        // Any of the three Unity error signals counts as failure. The request is disposed before
        // the error event is raised.
        if (request.isNetworkError || request.isHttpError || !string.IsNullOrEmpty(request.error))
        {
            string errorMessage = string.Format("Can not read '{0}': {1}", request.url, request.error);
            request.Dispose();
            m_LoadResourceAgentHelperErrorEventHandler(this, new ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus.NotReady, errorMessage));
            return;
        }

        UpdateProgress(1f);
        // m_ReadCache chooses how the finished request is read: as a cached bundle through
        // DownloadHandlerAssetBundle, or as raw bytes from the download handler.
        if (m_ReadCache)
        {
            AssetBundle assetBundle = DownloadHandlerAssetBundle.GetContent(request);
            request.Dispose();
            if (assetBundle == null)
            {
                m_LoadResourceAgentHelperErrorEventHandler(this, new ZLoadResourceAgentHelperErrorEventArgs(ZLoadResourceStatus.NotExist, "Can not load asset bundle from cache."));
                return;
            }

            m_LoadResourceAgentHelperReadFileCacheCompleteEventHandler(this, new ZLoadResourceAgentHelperCompleteEventArgs(assetBundle));
        }
        else
        {
            // The byte array is taken out before Dispose releases the request.
            byte[] bytes = request.downloadHandler.data;
            request.Dispose();
            m_LoadResourceAgentHelperReadBytesCompleteEventHandler(this, new ZLoadResourceAgentHelperCompleteEventArgs(bytes, m_ReadBytesLoadType));
        }
    }

    private void UpdatePending()
    {
        // Errors come first: when both an error and a completion are pending, the error fires this
        // frame and the completion on the next.
        if (m_PendingErrorEventArgs != null)
        {
            ZLoadResourceAgentHelperErrorEventArgs errorEventArgs = m_PendingErrorEventArgs;
            m_PendingErrorEventArgs = null;
            m_LoadResourceAgentHelperErrorEventHandler(this, errorEventArgs);
            return;
        }

        if (m_PendingCompleteEventArgs != null)
        {
            // Handler and args are copied and the fields cleared before the call, so the handler
            // can queue a new pending result.
            EventHandler<ZLoadResourceAgentHelperCompleteEventArgs> eventHandler = m_PendingCompleteEventHandler;
            ZLoadResourceAgentHelperCompleteEventArgs completeEventArgs = m_PendingCompleteEventArgs;
            m_PendingCompleteEventHandler = null;
            m_PendingCompleteEventArgs = null;
            eventHandler(this, completeEventArgs);
        }
    }
}
