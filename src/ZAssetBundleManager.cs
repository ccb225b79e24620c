/*
 * Keeps every loaded asset bundle under its name and drives how bundles get there: from streaming
 * assets at start-up, through a pool of download agents, or through loaders created on demand.
 * Initialize fills the bundle descriptions. With OTA it loads the local bundles plus the manifest
 * bundle and then queues downloads of remote bundles already in Unity's cache; without OTA it
 * calls back at once. Awake builds three agents feeding a task pool that Update ticks, and every
 * agent reports to onAssetBundleDownloadChange. LoadBundle events are served by LoadChapterAsset
 * once base loading is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 资源管理器。
/// </summary>
public class ZAssetBundleManager : Singleton<ZAssetBundleManager>
{
    private List<IAssetLoader> _loaders;
    private AssetBundleManifest _mainManifest;
    /// <summary>
    /// Descriptions in insertion order. GetBundleAndAssetNameByPath scans them in this order, so
    /// the first matching path prefix wins.
    /// </summary>
    private List<ZAssetBundleDesc> _bundleDescs = new List<ZAssetBundleDesc>();
    /// <summary>
    /// Index by description path; with duplicate paths the later description replaces the earlier
    /// one here, while both stay in the list.
    /// </summary>
    private Dictionary<string, ZAssetBundleDesc> _pathToDescMap = new Dictionary<string, ZAssetBundleDesc>();
    /// <summary>
    /// Index by bundle name, used by GetOrCreateChapterAsset to choose a remote or streaming
    /// loader; the last duplicate wins here too.
    /// </summary>
    private Dictionary<string, ZAssetBundleDesc> _deferToDescMap = new Dictionary<string, ZAssetBundleDesc>();

    #region 基础资源加载

    /// <summary>
    /// Base loading state. LoadBaseAssets sets it to LOADING and then to DONE or ERROR, and
    /// LoadChapterAsset refuses to load anything before DONE.
    /// </summary>
    ZAssetLoader.DownloadState state;

    /// <summary>
    /// Returns the loader registered under the name, or null for an empty or unknown name. A loader
    /// from GetOrCreateChapterAsset counts even before it has finished loading.
    /// </summary>
    public IAssetLoader GetBaseBundleByName(string bundleName)
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            return null;
        }

        IAssetLoader result;
        if (_loadedAssets.TryGetValue(bundleName, out result))
            return result;

        return null;
    }

    /// <summary>
    /// Unloads through the loader and forgets the name, so a later GetOrCreateChapterAsset builds a
    /// new loader; empty or unknown names do nothing.
    /// </summary>
    public void UnloadBundleByName(string bundleName, bool unloadAllLoadedObjects = false)
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            return;
        }

        IAssetLoader loader;
        if (_loadedAssets.TryGetValue(bundleName, out loader))
        {
            loader.Unload(unloadAllLoadedObjects);
            _loadedAssets.Remove(bundleName);
            Debug.Log("ZAssetBundleManager UnloadBundleByName bundleName:" + bundleName);
        }
    }

    /// <summary>
    /// The first registration wins: a name already present keeps its loader and the new one is
    /// ignored, which also keeps Dictionary.Add from throwing on a duplicate.
    /// </summary>
    public void AddBundleByName(string bundleName, IAssetLoader loader)
    {
        if (string.IsNullOrEmpty(bundleName) || loader == null)
        {
            return;
        }
        IAssetLoader audioAsset = GetBaseBundleByName(bundleName);
        if (audioAsset == null)
        {
            Debug.Log("ZAssetBundleManager AddBundleByName bundleName:" + bundleName);
            _loadedAssets.Add(bundleName, loader);
        }
    }

    /// <summary>
    /// Takes the first description whose path is a prefix of path, then the asset name after the
    /// last slash. Example: description path "ui/room" and path "ui/room/bg/RoomDialog" return that
    /// description with assetName "RoomDialog". With no match it returns null, and assetName stays
    /// empty.
    /// </summary>
    public ZAssetBundleDesc GetBundleAndAssetNameByPath(string path, out string assetName)
    {
        assetName = string.Empty;
        ZAssetBundleDesc ret = null;
        for (int i = 0; i < _bundleDescs.Count; ++i)
        {
            var desc = _bundleDescs[i];
            // No slash is required after the prefix, so a description path "ab" also matches
            // "abc/x".
            if (path.StartsWith(desc.path))
            {
                ret = desc;
                break;
            }
        }

        if (ret == null)
        {
            return null;
        }

        int startId = path.LastIndexOf('/');
        if (startId < 0)
        {
            assetName = path;
        }
        else
        {
            assetName = path.Substring(startId + 1);
        }

        return ret;
    }

    #endregion

    #region 异步下载

    private ZTaskPool<ZAssetBundleTask> m_TaskPool;
    private int m_AssetBundleAgentCount;

    /// <summary>
    /// Creates three helper GameObjects under the manager, each wrapped in an agent, so the pool
    /// has three agents to hand tasks to. Events are registered only after the pool exists.
    /// </summary>
    private void Awake()
    {
        m_TaskPool = new ZTaskPool<ZAssetBundleTask>();
        m_AssetBundleAgentCount = 3;
        for (int i = 0; i < m_AssetBundleAgentCount; i++)
        {
            GameObject go = new GameObject();
            ZAssetBundleAgentHelper agentHelper = go.AddComponent<ZAssetBundleAgentHelper>();
            // Naming the component renames its GameObject; index 0 gives "AssetBundle Agent Helper
            // - 0".
            agentHelper.name = string.Format("AssetBundle Agent Helper - {0}", i);
            Transform trans = agentHelper.transform;
            // Parenting under the manager places the helpers in its hierarchy, so destroying the
            // manager destroys them too.
            trans.SetParent(this.transform);
            trans.localScale = Vector3.one;

            AddAssetBundleAgentHelper(agentHelper);
        }
        this.RegisterEvents();
    }

    private void RegisterEvents()
    {
        var evt = GetEventComp();
        // Each LoadBundle event starts its own LoadChapterAsset coroutine, so several requests can
        // run at once.
        evt.Listen<GameEvents.LoadBundle>((evt1) =>
        {
            this.StartCoroutine(LoadChapterAsset(evt1.bundleName, evt1.callback));
        });
    }

    /// <summary>
    /// 资源管理器初始化
    /// </summary>
    /// <param name="callback">下载bundle成功的回调</param>
    public void Initialize(Action callback, Action<float> callbackProgress)
    {
        // Clearing keeps repeated calls from duplicating list entries; the two maps are
        // overwritten key by key instead.
        _bundleDescs.Clear();
        AddDescs(ZAssetBundleDesc.descs);

        // With OTA, the callback waits for the base assets and then for cached remote bundles.
        // LoadCachedAssetBundle runs only if LoadBaseAssets reaches its own callback.
        if (ZOTAConfig.useOTA)
        {
            this.StartCoroutine(LoadBaseAssets(() =>
            {
                LoadCachedAssetBundle(callback);
            },
            callbackProgress));
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Fills the list and both indexes, and can be called again to add more descriptions.
    /// </summary>
    public void AddDescs(List<ZAssetBundleDesc> descs)
    {
        foreach (var desc in descs)
        {
            _bundleDescs.Add(desc);
            _pathToDescMap[desc.path] = desc;
            _deferToDescMap[desc.bundle] = desc;
        }
    }

    /// <summary>
    /// The hash given to remote loaders created by GetOrCreateChapterAsset; it comes from the name
    /// and OTAVersion, not from the manifest.
    /// </summary>
    private static Hash128 CalcBundleHash(string bundleName)
    {
        return Hash128.Parse(bundleName + ZOTAConfig.OTAVersion + "asdasd");
    }

    public bool IsReady()
    {
        return state == ZAssetLoader.DownloadState.DONE;
    }

    /// <summary>
    /// 加载基础资源（系统资源 + 公共自动化资源）
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadBaseAssets(Action callback, Action<float> callbackProgress)
    {
        // A call made while loading, or after success, returns after one frame without calling
        // back, so only the first caller's callback runs.
        if (state == ZAssetLoader.DownloadState.LOADING || state == ZAssetLoader.DownloadState.DONE)
        {
            yield return null;
            yield break;
        }
        state = ZAssetLoader.DownloadState.LOADING;
        

        var doneCount = 0;
        if (callbackProgress != null)
        {
            callbackProgress(0);
        }
        // Only non-remote descriptions are read from streaming assets. The +1 counts the manifest
        // bundle loaded after them, so 4 local descriptions give a totalBundleCount of 5.
        var localDescs = _bundleDescs.FindAll(desc => !desc.isRemote);
        var totalBundleCount = localDescs.Count + 1;

        for (int i = 0; i < localDescs.Count; i++)
        {
            var desc = localDescs[i];
            var assetName = desc.bundle;
            // A bundle already registered counts as done without loading again, and no progress is
            // reported for it.
            if (_loadedAssets.ContainsKey(assetName))
            {
                doneCount++;
                continue;
            }

            var streamAsset = new ZStreamAsset(assetName);
            Debug.LogFormat("OTA >> begin load local asset[{0}], name: {1}", i, assetName);
            yield return streamAsset.Load();
            if (streamAsset.IsReady() && streamAsset.AssetBundle != null)
            {
                _loadedAssets.Add(assetName, streamAsset);
                doneCount++;
                Debug.LogFormat("OTA >> end load local asset[{0}], name: {1}, doneCount: {2}", i, assetName, doneCount);
            }
            else
            {
                // A failed bundle sets ERROR and leaves doneCount short; the loop carries on, but
                // the final callback will not fire.
                state = ZAssetLoader.DownloadState.ERROR;
                Debug.LogErrorFormat("OTA >> error load local asset[{0}], name: {1}, doneCount: {2}", i, assetName, doneCount);
            }

            if (callbackProgress != null)
            {
                // Progress follows the loop position, not the number of successes. With 5 in
                // total, the second local bundle reports 2/5 = 0.4 even if the first one failed.
                callbackProgress((float)(i + 1) / totalBundleCount);
            }
        }

        {
            // The manifest bundle is read from streaming assets under this fixed name. Its
            // AssetBundleManifest supplies the hashes used for downloads and cache checks.
            var manifestAsset = new ZStreamAsset("android");
            yield return manifestAsset.Load();
            if (manifestAsset.IsReady() && manifestAsset.AssetBundle != null)
            {
                _mainManifest = manifestAsset.AssetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                doneCount++;
            }
        }

        // Only a full count sets DONE and calls back. State stays ERROR after a local failure, or
        // LOADING when only the manifest failed, and in that case later calls return early.
        if (doneCount == totalBundleCount)
        {
            state = ZAssetLoader.DownloadState.DONE;
            if(callbackProgress != null)
            {
                callbackProgress(1f);
            }
            Debug.LogFormat("OTA >> local all {0} assets", doneCount);
            callback();
        }
    }

    /// <summary>
    /// Returns the registered loader, or creates and registers one before it has loaded. Remote
    /// descriptions and unknown names get a remote loader; local descriptions get a
    /// streaming-assets loader. Registering at once lets concurrent LoadChapterAsset calls share
    /// one loader.
    /// </summary>
    public IAssetLoader GetOrCreateChapterAsset(string bundleName)
    {
        IAssetLoader loader;
        if (!_loadedAssets.TryGetValue(bundleName, out loader))
        {
            ZAssetBundleDesc desc;
            if (_deferToDescMap.TryGetValue(bundleName, out desc))
            {
                if (desc.isRemote)
                {
                    loader = new ZRemoteAsset(bundleName, CalcBundleHash(bundleName));
                }
                else
                {
                    loader = new ZStreamAsset(bundleName);
                }
            }
            else
            {
                loader = new ZRemoteAsset(bundleName, CalcBundleHash(bundleName));
            }

            _loadedAssets.Add(bundleName, loader);
        }
        return loader;
    }

    public void LoadChapterAssetAsync(string bundleName, Action<string, IAssetLoader> callback)
    {
        
    }

    /// <summary>
    /// Calls back with null while base assets are not DONE. Otherwise it loads, or waits on, the
    /// shared loader and passes it on only if it ended ready.
    /// </summary>
    IEnumerator LoadChapterAsset(string bundleName, Action<string, IAssetLoader> callback)
    {
        if (!IsReady())
        {
            callback(bundleName, null);
            yield break;
        }
        var asset = GetOrCreateChapterAsset(bundleName);
        // A load already running is not started again; the result is read once that load ends.
        if (!asset.IsLoading())
        {
            yield return asset.Load();
        }
        // Covers a load begun by another coroutine, polling once per frame until the loader leaves
        // LOADING.
        while (asset.IsLoading())
        {
            yield return null;
        }
        if (asset.IsReady()) callback(bundleName, asset);
        else callback(bundleName, null);
    }

    /// <summary>
    /// Reads key=value lines and skips lines that do not split into exactly two parts. Only
    /// VersionNow and VersionMin are used, an empty value takes the fixed default, and a
    /// non-numeric value makes int.Parse throw. For example, "VersionNow = 12" sets versionNow to
    /// 12. Keys not seen stay -1, and true comes back when exactly two matching lines were counted.
    /// </summary>
    bool ParseOtaVersion(string otaText, out int versionNow, out int versionMin)
    {
        var count = 0;
        var resArr = otaText.Split('\n');
        versionNow = -1;
        versionMin = -1;
        for (int i = 0; i < resArr.Length; ++i)
        {
            string[] keyAndValue = resArr[i].Split('=');
            if (keyAndValue.Length != 2)
            {
                continue;
            }

            string key = keyAndValue[0].Trim();
            string value = keyAndValue[1].Trim();
            switch (key)
            {
                case "VersionNow":
                    if (string.IsNullOrEmpty(value))
                    {
                        versionNow = 0x2a;
                    }
                    else
                    {
                        versionNow = int.Parse(value);
                    }
                    ++count;
                    break;
                case "VersionMin":
                    if (string.IsNullOrEmpty(value))
                    {
                        versionMin = 0x2a;
                    }
                    else
                    {
                        versionMin = int.Parse(value);
                    }
                    ++count;
                    break;
            }
        }
        return count == 2;
    }
    #endregion

    #region 小包拆分

    /// <summary>
    /// One registry holds streaming loaders, remote loaders and finished download tasks alike,
    /// under their bundle names.
    /// </summary>
    private Dictionary<string, IAssetLoader> _loadedAssets = new Dictionary<string, IAssetLoader>();

    /// <summary>
    /// 主包清单
    /// </summary>
    public AssetBundleManifest MainManifest
    {
        get
        {
            return _mainManifest;
        }
    }
    #endregion

    /// <summary>
    /// The server root plus the bundle name: server S and bundle b give S/b. ZRemoteAsset builds a
    /// different, versioned URL.
    /// </summary>
    public string GetBundleDownloadUri(string bundleName)
    {
        return ZOTAConfig.OTAServer + "/" + bundleName;
    }


    /// <summary>
    /// Every agent reports to onAssetBundleDownloadChange, so the manager sees each task change no
    /// matter who queued the task.
    /// </summary>
    private void AddAssetBundleAgentHelper(IDownloadAgentHelper downloadAgentHelper)
    {
        ZAssetBundleAgent agent = new ZAssetBundleAgent(downloadAgentHelper);
        agent.DownloadAgentChange += onAssetBundleDownloadChange;
        m_TaskPool.AddAgent(agent);
    }

    /// <summary>
    /// Drives the task pool once per frame with scaled and unscaled frame time.
    /// </summary>
    private void Update()
    {
        if (m_TaskPool != null)
        {
            m_TaskPool.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    

    /// <summary>
    /// Returns true without OTA, without a manifest, and for null or local descriptions. Only a
    /// remote description with a manifest is checked against Unity's cache, using the download URI
    /// and the manifest hash.
    /// </summary>
    public bool IsVersionCached(ZAssetBundleDesc desc)
    {
        if (!ZOTAConfig.useOTA)
        {
            return true;
        }
        if(MainManifest != null && desc != null && desc.isRemote)
        {
            string DownloadUri = GetBundleDownloadUri(desc.bundle);
            Hash128 hash = MainManifest.GetAssetBundleHash(desc.bundle);
           return Caching.IsVersionCached(DownloadUri, hash);
        }
        return true; 
    }

    /// <summary>
    /// Searches the static ZAssetBundleDesc.descs, not _bundleDescs, so descriptions added only
    /// through AddDescs are not found. Returns the first match or null.
    /// </summary>
    public ZAssetBundleDesc GetBundleDescForName(string bundleName)
    {
        var bundleDescs = ZAssetBundleDesc.descs;
        for(int i = 0; i < bundleDescs.Count; ++i)
        {
            var desc = bundleDescs[i];
            if (desc.bundle == bundleName)
            {
                return desc;
            }
        }
        return null;
    }

    /// <summary>
    /// 加载本地缓存的bundle文件。
    /// </summary>
    /// <param name="callback"></param>
    public void LoadCachedAssetBundle(Action callback)
    {
        List<ZAssetBundleDesc> cachedDescs = new List<ZAssetBundleDesc>();
        if (_bundleDescs != null)
        {
            for (int i = 0; i < _bundleDescs.Count; ++i)
            {
                var bundleDesc = _bundleDescs[i];
                if (bundleDesc.isRemote && IsVersionCached(bundleDesc) && GetBaseBundleByName(bundleDesc.bundle) == null)//缓存存在没有加载过
                {
                    cachedDescs.Add(bundleDesc);
                }
            }

            int doneCount = 0;
            if (cachedDescs.Count > 0)
            {
                for (int i = 0; i < cachedDescs.Count; ++i)
                {
                    var bundleDesc = cachedDescs[i];
                    // doneCount is shared by all these lambdas and the callback fires when it
                    // reaches the list size. A task that ends in Error is never counted.
                    AddDownLoadBundle(bundleDesc.bundle, null, (task, errMsg) =>
                    {
                        if (task.Status == ZTaskStatus.Done)
                        {
                            doneCount++;
                            if (doneCount == cachedDescs.Count)
                            {
                                callback();
                                
                            }
                        }
                    });
                }
            }
            else
            {
                callback();
            }
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Queues a task only once the manifest is loaded, using the URI from GetBundleDownloadUri, the
    /// manifest hash and priority 0, and returns its serial id. Without a manifest nothing is
    /// queued and -1 is returned; an empty name throws.
    /// </summary>
    public int AddDownLoadBundle(string bundleName, object userData = null, Action<ZAssetBundleTask, string> onTaskChange = null)
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            throw new System.Exception("Download uri is invalid.");
        }

        if (MainManifest != null)
        {
            var uri = GetBundleDownloadUri(bundleName);
            var hash = MainManifest.GetAssetBundleHash(bundleName);
            ZAssetBundleTask zassetBundleTask = new ZAssetBundleTask(bundleName, uri, 0, hash, userData);
            zassetBundleTask.onTaskChange = onTaskChange;
            m_TaskPool.AddTask(zassetBundleTask);
            return zassetBundleTask.SerialId;
        }
        return -1;
    }

    public ZTaskPool<ZAssetBundleTask> AssetBundleTaskPool
    {
        get
        {
            return m_TaskPool;
        }
    }

    /// <summary>
    /// Builds the path from the room's BgRes plus "/RoomDialog" and returns the description whose
    /// path is its prefix. Returns null for an unknown room or when nothing matches.
    /// </summary>
    public ZAssetBundleDesc GetBundleDescForRoomEntrty(int roomId)
    {
        var roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
        if(roomEntry != null)
        {
            var path = roomEntry.BgRes + "/RoomDialog";
            string assetName = null;
            return GetBundleAndAssetNameByPath(path, out assetName);
        }
        return null;
    }

    /// <summary>
    /// Done tasks are registered as loaders under their name, with the first registration kept. An
    /// Error on a task without user data is queued again when the bundle counts as cached and no
    /// loader exists; tasks carrying user data are not retried. Every report, progress included, is
    /// logged and re-sent as an AssetBundleDownloadChange event.
    /// </summary>
    public void onAssetBundleDownloadChange(ZAssetBundleTask task, string errorMsg)
    {
        if (task.Status == ZTaskStatus.Done)
        {
            AddBundleByName(task.Name, task);
        }
        else if (task.Status == ZTaskStatus.Error)
        {
            if (task.UserData == null)
            {
                ZAssetBundleDesc desc = GetBundleDescForName(task.Name);
                IAssetLoader audioAsset = GetBaseBundleByName(task.Name);
                if (IsVersionCached(desc) && audioAsset == null)//缓存存在没有加载过
                {
                    Debug.LogWarningFormat("ZAssetBundleManager onAssetBundleDownloadChange Load error bundleName:{0}", task.Name);
                    AddDownLoadBundle(task.Name);
                }
            }
        }
        Debug.Log("ZAssetBundleManager onAssetBundleDownloadChange url:" + task.DownloadUri + " id:" + task.SerialId + " progress:" + task.Process + " state:" + task.Status + " msg:" + (errorMsg == null ? string.Empty : errorMsg));
        GetEventComp().Send(GameEvents.AssetBundleDownloadChange.Create(task, errorMsg));
    }
}
