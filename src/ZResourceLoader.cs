/*
 * Loads assets either from asset bundles or directly by name. Asynchronous work is queued in two
 * task pools, while synchronous calls are answered at once. Asset names are resolved against the
 * manager's resource record: a name found there maps to a bundle and a child name, a name absent
 * from both records falls back to direct loading, and a name found only in the update record
 * fails. Loaded bundles live in one dictionary shared with every agent, which later lookups, sync
 * loads and unloads all read or change. Update passes frame time to both pools.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ZResourceLoader
{
    /// <summary>
    /// Supplies the resource record and the update record that CheckAsset and CheckResource
    /// consult.
    /// </summary>
    private readonly ZResourceManagerEx m_ResourceManager;
    //对象池
    private readonly ZTaskPool<ZLoadResourceTaskBase> m_TaskPool;
    /// <summary>
    /// Queue for whole-bundle loads from LoadBundle, kept apart from the asset task pool that
    /// LoadAsset feeds.
    /// </summary>
    private readonly ZTaskPool<ZLoadBundleTask> m_TaskBundlePool;

    //加载资源
    private Dictionary<ZAssetBundleName, ZAssetBundleObject> m_AssetBundlePool;
    /// <summary>
    /// This class only creates this pool and hands it to each resource agent.
    /// </summary>
    private Dictionary<string, ZAssetObject> m_AssetPool;

    /// <summary>
    /// Set only by AddLoadSyncResourceHelper. It must be set before LoadAssetSync runs, or before
    /// InstantiateAsset is called with a non-null asset.
    /// </summary>
    private ILoadResourceAgentHelper m_LoadSyncResourceHelper;

    public ZResourceLoader(ZResourceManagerEx resourceManager)
    {
        m_ResourceManager = resourceManager;
        m_TaskPool = new ZTaskPool<ZLoadResourceTaskBase>();
        m_TaskBundlePool = new ZTaskPool<ZLoadBundleTask>();
        m_AssetBundlePool = new Dictionary<ZAssetBundleName, ZAssetBundleObject>();
        m_AssetPool = new Dictionary<string, ZAssetObject>();
    }

    public int TotalAgentCount
    {
        get
        {
            // Reads only the asset task pool, so agents added by AddLoadBundleAgentHelper are not
            // counted.
            return m_TaskPool.TotalAgentCount;
        }
    }

    public ILoadResourceAgentHelper LoadSyncResourceHelper
    {
        get
        {
            return m_LoadSyncResourceHelper;
        }
    }

    //记录加载的资源，返回ZAssetBundleObject加载的资源
    public ZAssetBundleObject GetResourceObject(string bundleName)
    {
        // Wraps the plain name with a null second part. The lookup finds a bundle only if some
        // pool key equals this constructed name.
        ZAssetBundleName assetBundleName = new ZAssetBundleName(bundleName, null);
        ZAssetBundleObject ret = GetResourceObject(assetBundleName);
        return ret;
    }

    public ZAssetBundleObject GetResourceObject(ZAssetBundleName bundleName)
    {
        ZAssetBundleObject ret = null;
        // Returns null when the bundle is not in the pool. This lookup never starts a load.
        if (m_AssetBundlePool.TryGetValue(bundleName, out ret))
        {
            return ret;
        }

        return ret;
    }

    public void UnloadAsset(ZAssetBundleName assetName, bool unloadAllLoadedObjects = true)
    {
        // Only a bundle already in the pool is released and then removed. An unknown name does
        // nothing.
        ZAssetBundleObject bundle = GetResourceObject(assetName);
        if (bundle != null)
        {
            Debug.Log("ZResourceManager UnloadAsset bundleName:" + assetName);
            bundle.Release(unloadAllLoadedObjects);
            if (m_AssetBundlePool.ContainsKey(assetName))
            {
                m_AssetBundlePool.Remove(assetName);
            }
        }    
    }

    public Dictionary<ZAssetBundleName, ZAssetBundleObject> GetLoadAssetBundleObjects()
    {
        // Returns the live pool itself, so changes the caller makes affect every agent and every
        // later lookup.
        return m_AssetBundlePool;
    }

    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        m_TaskPool.Update(elapseSeconds, realElapseSeconds);
        m_TaskBundlePool.Update(elapseSeconds, realElapseSeconds);
    }

    
    public void Shutdown()
    {
        m_TaskPool.Shutdown();
        m_TaskBundlePool.Shutdown();
    }

    public void AddLoadResourceAgentHelper(ILoadResourceAgentHelper loadResourceAgentHelper, IResourceHelper resourceHelper, string readOnlyPath, string readWritePath, string downloadUri)
    {
        // Each call adds one more agent. Every agent shares the same bundle and asset dictionaries
        // and receives this loader.
        ZLoadResourceAgent m_Agent = new ZLoadResourceAgent(loadResourceAgentHelper, resourceHelper, m_AssetBundlePool, m_AssetPool, this, readOnlyPath, readWritePath, downloadUri);
        m_TaskPool.AddAgent(m_Agent);
    }

    public void AddLoadBundleAgentHelper(ILoadResourceAgentHelper loadResourceAgentHelper, IResourceHelper resourceHelper, string readOnlyPath, string readWritePath, string downloadUri)
    {
        // Bundle agents get only the bundle pool, not the asset pool.
        ZLoadBundleAgent m_Agent = new ZLoadBundleAgent(loadResourceAgentHelper, resourceHelper, m_AssetBundlePool, this, readOnlyPath, readWritePath, downloadUri);
        m_TaskBundlePool.AddAgent(m_Agent);
    }

    public void AddLoadSyncResourceHelper(ILoadResourceAgentHelper loadResourceAgentHelper)
    {
        m_LoadSyncResourceHelper = loadResourceAgentHelper;
    }

    public void LoadAsset(string assetName, System.Type assetType, int priority, ZLoadAssetCallbacks loadAssetCallbacks, object userData)
    {
        ZAssetBundleInfo resourceInfo = null;
        string resourceChildName = null;
        ZLoadResourceStatus status = ZLoadResourceStatus.NotReady;
        // On failure the callback receives the status CheckAsset left, which is NotReady on every
        // failing path.
        if (!CheckAsset(assetName, out resourceInfo, out resourceChildName, out status))
        {
            string errorMessage = string.Format("Can not load asset '{0}'.", assetName);
            if (loadAssetCallbacks.LoadAssetFailureCallback != null)
            {
                loadAssetCallbacks.LoadAssetFailureCallback(assetName, status, errorMessage, userData);
            }
            return;
        }

        ZLoadAssetTask task = null;
        if (status == ZLoadResourceStatus.InResource)
        {
            // The asset is in neither record, so a bundle info naming the asset itself with
            // ZLoadType.LoadResource is built, and no child name is passed.
            resourceInfo = new ZAssetBundleInfo(new ZAssetBundleName(assetName, null), ZLoadType.LoadResource, 0, null, true);
            task = new ZLoadAssetTask(assetName, assetType, priority, resourceInfo, null, null, loadAssetCallbacks, userData);
        }
        else
        {
            // The asset maps to a bundle, so the task carries that bundle's info and the name part
            // after the last slash.
            task = new ZLoadAssetTask(assetName, assetType, priority, resourceInfo, resourceChildName, null, loadAssetCallbacks, userData);
        }
        m_TaskPool.AddTask(task);
    }

    public T LoadAssetSync<T>(string assetName, bool needInstantiate) where T : Object
    {
        T asset = null;
        ZAssetBundleInfo resourceInfo = null;
        string resourceChildName = null;

        ZLoadResourceStatus status = ZLoadResourceStatus.NotReady;
        if (!CheckAsset(assetName, out resourceInfo, out resourceChildName, out status))
        {
            string errorMessage = string.Format("Can not load asset '{0}'.", assetName);
            Debug.LogWarning(errorMessage);
            return asset;
        }
        if (status == ZLoadResourceStatus.InResource)
        {
            // Names found in neither record load directly by name through the sync helper.
            asset = m_LoadSyncResourceHelper.LoadAssetResource<T>(assetName);
        }
        else
        {
            // Only a bundle already in the pool is used. If it is not loaded, nothing is fetched
            // and null is returned.
            ZAssetBundleObject bundle = GetResourceObject(resourceInfo.AssetBundleName);
            if (bundle != null)
            {
                asset = m_LoadSyncResourceHelper.LoadAsset<T>(bundle.Target, resourceChildName);
            }
        }
        if (asset != null)
        {
            if (needInstantiate)
            {
                // When instantiation is asked for, the caller gets the new instance, not the
                // loaded asset.
                asset = InstantiateAsset<T>(asset);
            }
        }

        return asset;
    }

    public T InstantiateAsset<T>(T assetObj) where T : Object
    {
        T tmp = null;

        if (assetObj != null)
        {
            tmp = m_LoadSyncResourceHelper.InstantiateResource<T>(assetObj);
        }
        return tmp;
    }

    public void LoadBundle(ZAssetBundleName resourceName, int priority, ZLoadAssetCallbacks loadAssetCallbacks, object userData)
    {
        ZAssetBundleInfo resourceInfo = null;
        ZResourceStatus status = ZResourceStatus.None;
        // Succeeds only when the resource record has bundle info for this name.
        if (!CheckResource(resourceName, out resourceInfo, out status))
        {
            string errorMessage = string.Format("Can not load bundle '{0}'.", resourceName.Name);
            if (loadAssetCallbacks.LoadAssetFailureCallback != null)
            {
                // Bundle failures report NotReady whatever the reason.
                loadAssetCallbacks.LoadAssetFailureCallback(resourceName.Name, ZLoadResourceStatus.NotReady, errorMessage, userData);
            }
            return;
        }
        ZLoadBundleTask task = new ZLoadBundleTask(resourceInfo, priority, loadAssetCallbacks, userData);
        m_TaskBundlePool.AddTask(task);
    }

    private bool CheckResource(System.Nullable<ZAssetBundleName> resourceName, out ZAssetBundleInfo resourceInfo, out ZResourceStatus status)
    {
        resourceInfo = null;
        status = ZResourceStatus.None;
        // ZAssetBundleName is a struct, so calls from LoadBundle always have a value here; the
        // check matters only for callers passing null.
        if (!resourceName.HasValue)
        {
            return false;
        }
        resourceInfo = m_ResourceManager.ResourceRecord.GetABInfo(resourceName.Value);
        if (resourceInfo == null)
        {
            return false;
        }

        return true;
    }

    private bool CheckAsset(string assetName, out ZAssetBundleInfo resourceInfo, out string resourceChildName, out ZLoadResourceStatus status)
    {
        resourceInfo = null;
        resourceChildName = null;
        status = ZLoadResourceStatus.NotReady;

        // An empty or null name fails with status NotReady.
        if (string.IsNullOrEmpty(assetName))
        {
            return false;
        }

        // Order matters: the main record is checked first, then the update record. Example: a name
        // in neither record gives InResource and true, while a name only in the update record
        // gives false.
        ZAssetInfo assetInfo = GetAssetInfo(assetName, m_ResourceManager.ResourceRecord);
        if (assetInfo == null)
        {
            ZAssetInfo updateAssetInfo = GetAssetInfo(assetName, m_ResourceManager.UpdateResourceRecord);
            if (updateAssetInfo == null)
            {
                status = ZLoadResourceStatus.InResource;
                return true;
            }

            return false;
        }

        // The asset's bundle must also be listed in the main record, or the load fails.
        resourceInfo = GetABInfo(assetInfo.AssetBundleName, m_ResourceManager.ResourceRecord);
        if (resourceInfo == null)
        {
            return false;
        }

        // The child name is the part after the last slash. Example: "UI/Main/Icon" gives "Icon". A
        // name with no slash gives index -1 and keeps the whole name. "UI/Main/" fails because
        // index 7 plus 1 equals the length 8.
        int index = assetName.LastIndexOf('/');
        if (index + 1 >= assetName.Length)
        {
            return false;
        }

        resourceChildName = assetName.Substring(index + 1);
        return true;
    }

    public ZAssetInfo GetAssetInfo(string assetName, ZResourceRecord record)
    {
        if (string.IsNullOrEmpty(assetName) || record == null)
        {
            return null;
        }

        // Keys are full lower-cased project paths. Example: "UI/Main/Icon" becomes
        // "assets/resources/ui/main/icon".
        string key = ("Assets/Resources/" + assetName).ToLower();
        ZAssetInfo assetInfo = record.GetAssetInfo(key);
        return assetInfo;
    }

    public ZAssetBundleInfo GetABInfo(ZAssetBundleName? resourceName, ZResourceRecord record)
    {
        // A null name or a null record yields null rather than an error.
        if (!resourceName.HasValue || record == null)
        {
            return null;
        }

        ZAssetBundleInfo resourceInfo = record.GetABInfo(resourceName.Value);
        return resourceInfo;
    }
}
