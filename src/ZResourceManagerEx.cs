/*
 * Coordinates asset-bundle checking, updating and loading behind one singleton. The constructor
 * builds a main record and an update record, plus a checker, an updater and a loader. It
 * subscribes private handlers to the checker's and updater's events. Expected order: set the paths
 * and the helper, add the agent helpers, then call InitCheckResources, CheckResource and
 * UpdateResources, with an external caller driving Update to tick the components. A successful
 * check shuts down and nulls the checker, and the updater's all-complete event does the same to
 * the updater. Later calls that need either component then return early, warn or throw. Asset
 * lookups try the main record first and fall back to the update record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ZResourceManagerEx: SingletonNew<ZResourceManagerEx>
{
    #region 变量
    /// <summary>
    /// Main record. An asset found here counts as locally known: CheckAssetState reports it as
    /// BundleReady or BundleUnuse. ProcessABInfo copies bundle and asset entries into it.
    /// </summary>
    private ZResourceRecord m_ResourceRecord;
    /// <summary>
    /// Secondary record. It is consulted only when a name is missing from the main record, and
    /// ProcessABInfo uses it as the source of asset and dependency entries for an accepted bundle.
    /// </summary>
    private ZResourceRecord m_UpdateResourceRecord;
    /// <summary>
    /// Set to null after a successful check and in Shutdown, so every use here first tests for
    /// null.
    /// </summary>
    private ZResourceChecker m_ResourceChecker;
    /// <summary>
    /// Set to null once all updates complete and in Shutdown. Most callers test for null, but
    /// StartUpdateAssetBundle and OnCheckerABNeedUpdate use it directly.
    /// </summary>
    private ZResourceUpdater m_ResourceUpdater;
    /// <summary>
    /// Never set to null inside this class, so most load calls use it without a check.
    /// </summary>
    private ZResourceLoader m_ResourceLoader;
    /// <summary>
    /// Both paths stay null until their setters run, and each setter rejects null or empty values.
    /// </summary>
    private string m_ReadOnlyPath = null;
    private string m_ReadWritePath = null;
    private string m_UpdatePrefixUri;
    /// <summary>
    /// Only stored and exposed through InternetReachability; nothing else in this class reads it.
    /// </summary>
    private NetworkReachability m_InternetState = NetworkReachability.NotReachable;
    private IResourceHelper m_ResourceHelper;
    /// <summary>
    /// Stored by CheckResource and cleared after its first invocation, so it fires at most once.
    /// Its arguments are: has updates, removed count, update count, total update length.
    /// </summary>
    private Action<bool, int, int, long> m_CheckResourcesCompleteSuccess;
    private Action<string> m_CheckResourcesCompleteFail;
    private Action m_UpdateResourcesCompleteCallback;
    /// <summary>
    /// Raised again from the updater's change event. Outside code subscribes through the public
    /// ResourceUpdateChange accessor.
    /// </summary>
    private event Action<ZUpdateTask, string> m_ResourceUpdateChange;

    /// <summary>
    /// Defaults to 30. It is only stored and exposed through RetryTime here.
    /// </summary>
    private float m_RetryTime = 30f;
    
    /// 检查资源是否处理过，一般进入游戏只检查一次
    private bool m_IsCheckResource;
    /// 更新资源是否处理过，一般进入游戏只更新一次
    private bool m_IsUpdaterResource;
    #endregion

    #region 获取变量
    public ZResourceManagerEx()
    {
        m_ResourceRecord = new ZResourceRecord();
        m_UpdateResourceRecord = new ZResourceRecord();

        m_ResourceChecker = new ZResourceChecker(this);
        // The handlers are later removed with freshly created delegates of the same methods. This
        // works because delegate equality compares the target object and the method, not the
        // instance.
        m_ResourceChecker.ABNeedUpdateCallback += new Action<ZAssetBundleName, long, Hash128>(OnCheckerABNeedUpdate);
        m_ResourceChecker.ABCheckCompleteSuccessCallback += new Action<int, int, long>(OnCheckerABCheckCompleteSuccess);
        m_ResourceChecker.ABCheckCompleteFailCallBack += new Action<string>(OnCheckerABCheckCompleteFail);

        m_ResourceUpdater = new ZResourceUpdater(this);
        m_ResourceUpdater.ResourceUpdateChange += new Action<ZUpdateTask, string>(OnUpdaterResourceUpdateChange);
        m_ResourceUpdater.ResourceUpdateAllComplete += new Action(OnUpdaterResourceUpdateAllComplete);

        m_ResourceLoader = new ZResourceLoader(this);

        m_IsCheckResource = false;
        m_IsUpdaterResource = false;
    }

    public string ReadOnlyPath { get { return m_ReadOnlyPath; } }
    public string ReadWritePath { get { return m_ReadWritePath; } }
    /// <summary>
    /// A record assigned here does not receive the read-write path by itself. SetReadWritePath
    /// pushes the path only into the record held at the moment it is called.
    /// </summary>
    public ZResourceRecord ResourceRecord { get { return m_ResourceRecord; } set { m_ResourceRecord = value; } }
    public ZResourceRecord UpdateResourceRecord { get { return m_UpdateResourceRecord; } set { m_UpdateResourceRecord = value; } }
    public string UpdatePrefixUri
    {
        get { return m_UpdatePrefixUri; }
        // The updater is told to refresh its info URI whenever the prefix changes. Once the
        // updater has been nulled, the value is only stored. Load agent helpers receive the prefix
        // when they are added, so later changes do not reach them.
        set
        {
            m_UpdatePrefixUri = value;
            if (m_ResourceUpdater != null)
            {
                m_ResourceUpdater.UpdateInfoUri();
            }
        }
    }
    #endregion

    #region 设置参数
    public void SetReadOnlyPath(string readOnlyPath)
    {
        if (string.IsNullOrEmpty(readOnlyPath))
        {
            throw new Exception("Readonly path is invalid.");
        }

        m_ReadOnlyPath = readOnlyPath;
    }

    /// <summary>
    /// Only the main record is given the path. The update record is left untouched.
    /// </summary>
    public void SetReadWritePath(string readWritePath)
    {
        if (string.IsNullOrEmpty(readWritePath))
        {
            throw new Exception("Read-write path is invalid.");
        }

        m_ReadWritePath = readWritePath;

        if (m_ResourceRecord != null)
        {
            m_ResourceRecord.SetReadWritePath(m_ReadWritePath);
        }
    }
    
    public ZResourceUpdater ResourceUpdater
    {
        get { return m_ResourceUpdater; }
    }

    public ZResourceLoader ResourceLoader
    {
        get { return m_ResourceLoader; }
    }

    public event Action<ZUpdateTask, string> ResourceUpdateChange
    {
        add
        {
            m_ResourceUpdateChange += value;
        }
        remove
        {
            m_ResourceUpdateChange -= value;
        }
    }
    #endregion

    #region 更新重试时间
    public float RetryTime
    {
        get { return m_RetryTime; }
        set { m_RetryTime = value; }
    }
    #endregion
    #region 设置下载工具项
    public void SetDownloadManager(IDownloadManager downloadManager)
    {
        if (m_ResourceChecker == null)
        {
            return;
        }

        m_ResourceChecker.SetDownloadManager(downloadManager);
    }
    #endregion

    #region 设置Helper
    /// <summary>
    /// Load agent helpers receive m_ResourceHelper when they are added. The TotalAgentCount guard
    /// therefore forces the helper to be set before any agent is added; otherwise earlier agents
    /// would hold the old value.
    /// </summary>
    public void SetResourceHelper(IResourceHelper resourceHelper)
    {
        if (resourceHelper == null)
        {
            throw new Exception("Resource helper is invalid.");
        }

        if (m_ResourceLoader.TotalAgentCount > 0)
        {
            throw new Exception("You must set resource helper before add load resource agent helper.");
        }

        m_ResourceHelper = resourceHelper;
    }

    /// <summary>
    /// Unlike the two methods below, this one passes no paths, prefix or resource helper to the
    /// loader.
    /// </summary>
    public void AddLoadSyncResourceHelper(ILoadResourceAgentHelper loadResourceAgentHelper)
    {
        m_ResourceLoader.AddLoadSyncResourceHelper(loadResourceAgentHelper);
    }

    public void AddLoadResourceAgentHelper(ILoadResourceAgentHelper loadResourceAgentHelper)
    {
        // The paths, prefix and helper are read at call time. Set them with SetReadOnlyPath,
        // SetReadWritePath, UpdatePrefixUri and SetResourceHelper beforehand.
        m_ResourceLoader.AddLoadResourceAgentHelper(loadResourceAgentHelper, m_ResourceHelper, m_ReadOnlyPath, m_ReadWritePath, m_UpdatePrefixUri);
    }

    public void AddLoadBundleAgentHelper(ILoadResourceAgentHelper loadResourceAgentHelper)
    {
        m_ResourceLoader.AddLoadBundleAgentHelper(loadResourceAgentHelper, m_ResourceHelper, m_ReadOnlyPath,m_ReadWritePath,m_UpdatePrefixUri);
    }

    public void AddUpdaterAgentHelper(IDownloadAgentHelper downloadAgentHelper)
    {
        m_ResourceUpdater.AddUpdaterAgentHelper(downloadAgentHelper);
    }
    #endregion

    #region 检查资源
    public void InitCheckResources(Action callback)
    {
        // Throws once the checker has gone, that is after a successful check or after Shutdown.
        if (m_ResourceChecker == null)
        {
            throw new Exception("Resource Checker is null.");
        }

        m_ResourceChecker.InitCheckResources(callback);
    }
    
    public void CheckResource(uint remoteVersion, Action<bool, int, int, long> checkResourcesCompleteSuccess, Action<string> checkResourcesCompleteFail)
    {
        // Both callbacks are validated before the checker state, so a null callback throws even
        // when the call would otherwise only log a warning.
        if (checkResourcesCompleteSuccess == null)
        {
            throw new Exception("Check resources complete success callBack is invalid.");
        }

        if (checkResourcesCompleteFail == null)
        {
            throw new Exception("Check resources complete fail callback is invalid.");
        }

        if (m_ResourceChecker == null)
        {
            Debug.LogWarning("You can not use CheckResources at this time.");
            return;
        }
        
        // m_IsCheckResource is never reset in this class, not on failure and not in Shutdown.
        // Every later call on this instance is therefore ignored with a warning, including a retry
        // after a failed check.
        if (m_IsCheckResource)
        {
            Debug.LogWarning("CheckResource processed");
            return;
        }

        // The callbacks are stored before the check starts so the completion handlers can find
        // them whenever the checker reports.
        m_CheckResourcesCompleteSuccess = checkResourcesCompleteSuccess;
        m_CheckResourcesCompleteFail = checkResourcesCompleteFail;
        m_ResourceChecker.CheckResources( remoteVersion);

        m_IsCheckResource = true;
    }
    #endregion

    #region 刷新资源包
    /// <summary>
    /// Follows the same one-shot pattern as CheckResource. m_IsUpdaterResource is never reset, so
    /// only the first call starts the updater.
    /// </summary>
    public void UpdateResources(Action updateResourcesCompleteCallback)
    {
        if (updateResourcesCompleteCallback == null)
        {
            throw new Exception("Update resources complete callback is invalid.");
        }

        if (m_ResourceUpdater == null)
        {
            Debug.LogWarning("You can not use UpdateResources at this time.");
            return;
        }

        if (m_IsUpdaterResource)
        {
            Debug.LogWarning("UpdateResources processed");
            return;
        }

        m_UpdateResourcesCompleteCallback = updateResourcesCompleteCallback;

        // Completion arrives through OnUpdaterResourceUpdateAllComplete, which shuts down the
        // updater and invokes the stored callback.
        m_ResourceUpdater.UpdateResources();

        m_IsUpdaterResource = true;
    }
    #endregion

    #region 设置刷新优先级
    public void SetUpdateInfoPriority(string assetName, int priority)
    {
        // Resolves the asset's bundle through both records. An unknown asset name does nothing.
        var abInfo = GetResourceInfoForAssetName(assetName);
        if (abInfo != null)
        {
            SetUpdateInfoPriority(abInfo.AssetBundleName, priority);
        }
    }

    public void SetUpdateInfoPriority(ZAssetBundleName name, int priority)
    {
        if (m_ResourceUpdater != null)
            m_ResourceUpdater.SetUpdateInfoPriority(name, priority);
    }

    public void UpdateInfoSort()
    {
        if (m_ResourceUpdater != null)
            m_ResourceUpdater.UpdateInfoSort();
    }

    /// <summary>
    /// Calls the updater directly, so it requires the updater to still exist: before all updates
    /// complete and before Shutdown.
    /// </summary>
    public ZResourceStatus StartUpdateAssetBundle(ZAssetBundleName resourceName)
    {
        return m_ResourceUpdater.StartUpdateAssetBundle(resourceName);
    }
    #endregion

    #region 处理回调
    private void OnCheckerABNeedUpdate(ZAssetBundleName resourceName, long length, Hash128 hash)
    {
        // Each bundle the checker flags is queued in the updater with its length and hash. These
        // calls arrive before the success handler, so the queue is filled before the updater is
        // told the check is done.
        m_ResourceUpdater.AddResourceUpdate(resourceName, length, hash, 0);
    }

    /// <summary>
    /// The checker is one-shot. It is detached, shut down and dropped here so it is never ticked
    /// again. Example: removedCount 2, updateCount 0, length 0 gives the success callback (false,
    /// 2, 0, 0), and the updater's events are detached. A later UpdateResources call would then
    /// never reach its completion callback through this class.
    /// </summary>
    private void OnCheckerABCheckCompleteSuccess(int removedCount, int updateCount, long updateTotalLength)
    {
        if (m_ResourceChecker != null)
        {
            m_ResourceChecker.ABNeedUpdateCallback -= new Action<ZAssetBundleName, long, Hash128>(OnCheckerABNeedUpdate);
            m_ResourceChecker.ABCheckCompleteSuccessCallback -= new Action<int, int, long>(OnCheckerABCheckCompleteSuccess);
            m_ResourceChecker.ABCheckCompleteFailCallBack -= new Action<string>(OnCheckerABCheckCompleteFail);
            m_ResourceChecker.Shutdown();
            m_ResourceChecker =  null;

        }

        /// 没有可用更新时，取消更新回调监听
        if (m_ResourceUpdater != null)
        {
            m_ResourceUpdater.CheckResourceComplete(false);//监听刷新任务是否全部完成了，全部完成由调用者关闭
            if (updateCount <= 0)
            {
                m_ResourceUpdater.ResourceUpdateChange -= new Action<ZUpdateTask, string>(OnUpdaterResourceUpdateChange);
                m_ResourceUpdater.ResourceUpdateAllComplete -= new Action(OnUpdaterResourceUpdateAllComplete);
            }
            
        }

        if (m_CheckResourcesCompleteSuccess != null)
        {
            // The first argument is derived from updateCount: 3 pending bundles give true, and 0
            // gives false.
            m_CheckResourcesCompleteSuccess(updateCount > 0, removedCount, updateCount, updateTotalLength);
            m_CheckResourcesCompleteSuccess = null;
        }
    }

    private void OnCheckerABCheckCompleteFail(string errorMsg)
    {
        // Failure leaves the checker alive and subscribed. It clears only the fail callback, so a
        // second failure report is swallowed.
        if (m_CheckResourcesCompleteFail != null)
        {
            m_CheckResourcesCompleteFail(errorMsg);
            m_CheckResourcesCompleteFail = null;
        }
    }


    private void OnUpdaterResourceUpdateChange(ZUpdateTask task, string errorMessage)
    {
        // Checking for null first avoids invoking an event with no subscribers.
        if (m_ResourceUpdateChange != null)
        {
            m_ResourceUpdateChange(task, errorMessage);
        }
    }

    /// <summary>
    /// Runs once the updater reports that every task is finished. It detaches both handlers, shuts
    /// the updater down and nulls it, then invokes the completion callback from UpdateResources
    /// once and clears it.
    /// </summary>
    private void OnUpdaterResourceUpdateAllComplete()
    {
        if (m_ResourceUpdater != null)
        {

            if (m_ResourceUpdater.ResourceUpdateChange != null)
            {
                m_ResourceUpdater.ResourceUpdateChange -= new Action<ZUpdateTask, string>(OnUpdaterResourceUpdateChange);
            }

            if (m_ResourceUpdater.ResourceUpdateAllComplete != null)
            {
                m_ResourceUpdater.ResourceUpdateAllComplete -= new Action(OnUpdaterResourceUpdateAllComplete);
            }
            m_ResourceUpdater.Shutdown();
            // From here on, CheckAssetState cannot ask the updater about bundles found only in the
            // update record. Those bundles then report None with a null task.
            m_ResourceUpdater = null;

        }
        else
        {
            Debug.LogWarning("ZResourceManager OnUpdaterResourceUpdateAllComplete m_ResourceUpdater is null");
        }
        if (m_UpdateResourcesCompleteCallback != null)
        {
            m_UpdateResourcesCompleteCallback();
            m_UpdateResourcesCompleteCallback = null;

        }
        else
        {
            Debug.LogWarning("ZResourceManager OnUpdaterResourceUpdateAllComplete m_UpdateResourcesCompleteCallback is null");
        }

    }




    #endregion

    #region 工具类
    
    /// <summary>
    /// 清理资源
    /// </summary>
    public void Shutdown()
    {
        // Handlers are detached before each component shuts down so neither can call back into
        // this manager afterwards. The loader is kept, and the records are cleared rather than
        // nulled, so lookups afterwards simply find nothing. The one-shot flags are not reset.
        if (m_ResourceChecker != null)
        {
            m_ResourceChecker.ABNeedUpdateCallback -= new Action<ZAssetBundleName, long, Hash128>(OnCheckerABNeedUpdate);
            m_ResourceChecker.ABCheckCompleteSuccessCallback -= new Action<int, int, long>(OnCheckerABCheckCompleteSuccess);
            m_ResourceChecker.ABCheckCompleteFailCallBack -= new Action<string>(OnCheckerABCheckCompleteFail);
            m_ResourceChecker.Shutdown();
            m_ResourceChecker = null;

        }
        if (m_ResourceUpdater != null)
        {
            m_ResourceUpdater.ResourceUpdateChange -= new Action<ZUpdateTask, string>(OnUpdaterResourceUpdateChange);
            m_ResourceUpdater.ResourceUpdateAllComplete -= new Action(OnUpdaterResourceUpdateAllComplete);
            m_ResourceUpdater.Shutdown();
            m_ResourceUpdater = null;

        }
        m_ResourceRecord.Clear();
        m_UpdateResourceRecord.Clear();

    }

    /// <summary>
    /// Ticks the checker, the updater and the loader in that order. Components that have already
    /// been nulled are skipped.
    /// </summary>
    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        if (m_ResourceChecker != null)
        {
            m_ResourceChecker.Update(elapseSeconds, realElapseSeconds);
        }

        if (m_ResourceUpdater != null)
        {
            m_ResourceUpdater.Update(elapseSeconds, realElapseSeconds);
        }

        if (m_ResourceLoader != null)
        {
            m_ResourceLoader.Update(elapseSeconds, realElapseSeconds);
        }
    }
    
    
    /// <summary>
    /// 获取资源包名列表
    /// </summary>
    /// <param name="assetNames"></param>
    /// <returns></returns>
    public List<ZAssetBundleName>  GetAssetBundleNames(List<string> assetNames )
    {
        // Each name is first treated as an asset name, then as a bundle name whose second part is
        // null. Only the main record is consulted. Names matching neither are dropped, and
        // duplicates are kept. A null list throws when the foreach starts.
        List<ZAssetBundleName> bundleNames = new List<ZAssetBundleName>();
        foreach (var assetName in assetNames)
        {
            var assetInfo = m_ResourceLoader.GetAssetInfo(assetName, ResourceRecord);
            if(assetInfo != null)
            {
                bundleNames.Add(assetInfo.AssetBundleName);
            }
            else
            {
                var abInfo = m_ResourceLoader.GetABInfo(new ZAssetBundleName(assetName, null), ResourceRecord);
                if (abInfo != null)
                {
                    bundleNames.Add(abInfo.AssetBundleName);
                }
            }
        }
        return bundleNames;
    }
    
    /// <summary>
    /// 通过资源名预下载资源包
    /// </summary>
    /// <param name="assetNames"></param>
    /// <param name="callback"></param>
    /// <param name="callbackProgress"></param>
    public void PreloadResourcesForAssetNames(List<string> assetNames, Action callback, Action<float> callbackProgress)
    {
        // Duplicate bundles that come from several assets in one bundle are removed later by the
        // HashSet in PreloadResources.
        var bundleNames = GetAssetBundleNames(assetNames);

        PreloadResources(bundleNames, callback, callbackProgress);
    }
    
    
    /// <summary>
    /// 通过包名预下载资源包
    /// </summary>
    /// <param name="bundNames"></param>
    /// <param name="callback"></param>
    /// <param name="callbackProgress"></param>
    public void PreloadResources(List<string> bundNames, Action callback, Action<float> callbackProgress)
    {
        // Scans every bundle key once per requested name and takes only the first key whose Name
        // matches, in enumeration order. Names with no match are skipped silently.
        List<ZAssetBundleName>  bundleNames = new List<ZAssetBundleName>();
        foreach (var bName in bundNames)
        {
            foreach (var item in ResourceRecord.AssetBundleInfos)
            {
                if (bName == item.Key.Name)
                {
                    bundleNames.Add(item.Key);
                    break;
                }
            }
        }
        PreloadResources(bundleNames, callback, callbackProgress);
    }

    /// <summary>
    /// 预下载资源包
    /// </summary>
    /// <param name="bundleNames"></param>
    /// <param name="callback"></param>
    /// <param name="callbackProgress"></param>
    public void PreloadResources(List<ZAssetBundleName>  bundleNames , Action callback, Action<float> callbackProgress)
    {
        // index counts finished loads, successes and failures alike. count is the number of
        // distinct bundles.
        int index = 0;
        int count = 0;
        
        // A null or empty list completes immediately, so the callback always runs when there is
        // nothing to load.
        if (bundleNames == null || bundleNames.Count <= 0)
        {
            /// 直接回调返回
            if (callback != null)
            {
                callback();
            }
            return;
        }
        
        // bundleName 重名去重处理
        HashSet<ZAssetBundleName> bundleNamesSet = new HashSet<ZAssetBundleName>(bundleNames);
        
        count = bundleNamesSet.Count;

        Action<int> doneCallBack = (num) => {
            // The completion callback fires only when the finished count reaches the distinct
            // count. Example: 3 bundles, 2 succeed and 1 fails, index reaches 3 and the callback
            // runs. A bundle that never reports success or failure keeps it from firing.
            if (index == count)
            {
                if (callback != null)
                {
                    callback();
                    Debug.Log("preload resource done");
                }
            }
        };

        ZLoadAssetCallbacks loadAssetCallbacks = new ZLoadAssetCallbacks(
            (assetName, asset, duration, userData) =>
            {
                index += 1;
                 Debug.Log("preload success assetName:" + assetName + " duration:" +duration);
                doneCallBack(index);
            },
            (assetName, status, errorMessage, userData) =>
            {
                index += 1;
                Debug.Log("preload fail assetName:" + assetName + " status:" +System.Enum.GetName(typeof(ZLoadResourceStatus) , status) +" errorMessage:" +errorMessage);
                doneCallBack(index);
                    
            },
            (assetName, progress, userData) =>
            {
                if (callbackProgress != null)
                {
                    // Reports the fraction of finished bundles, not the progress value passed in.
                    // Example: 1 of 4 done gives 0.25, however far the current bundle has got.
                    callbackProgress((float)index/(float)count);
                }
            }

        );
        
        foreach (var name in bundleNamesSet)
        {
            // Every bundle shares one callbacks object, so index and count are shared through the
            // closures.
            LoadBundle(name, loadAssetCallbacks);
        }
    }

    /// <summary>
    /// 检测资源状态
    /// </summary>
    /// <param name="assetName">资源名</param>
    /// <returns></returns>
    public ZResourceStatus CheckAssetState(string assetName)
    {
        // Convenience overloads that discard the update task.
        ZUpdateTask task ;
        return CheckAssetState(assetName, out task);
    }
    public ZResourceStatus CheckAssetState(ZAssetBundleName bundleName)
    {
        ZUpdateTask task ;
        return CheckAssetState(bundleName, out task);
    }

    /// <summary>
    /// 检测资源状态
    /// </summary>
    /// <param name="assetName">资源名</param>
    /// <param name="task">更新状态，需要更新时不为空</param>
    /// <returns></returns>
    public ZResourceStatus CheckAssetState(string assetName, out ZUpdateTask task)
    {
        // A main-record hit gives BundleReady if the loader currently holds a loaded object for
        // the bundle, and BundleUnuse if it does not. A hit only in the update record lets the
        // updater set the status and possibly return a task. Otherwise the result is None.
        task = null;
        ZResourceStatus status = ZResourceStatus.None;
        var assetInfo = m_ResourceLoader.GetAssetInfo(assetName, ResourceRecord);
        if (assetInfo != null)
        {
            var abObj = m_ResourceLoader.GetResourceObject(assetInfo.AssetBundleName);
            if (abObj != null)
            {
                status = ZResourceStatus.BundleReady;
            }
            else
            {
                status = ZResourceStatus.BundleUnuse;
            }
        }
        else
        {
            var assetInfo2 = m_ResourceLoader.GetAssetInfo(assetName, UpdateResourceRecord);
            if (assetInfo2 != null)
            {
                if (m_ResourceUpdater != null)
                {
                    task = m_ResourceUpdater.CheckUpdateInfoStatus(assetInfo2.AssetBundleName, out status);
                }
            }
        }
        return status;
    }
    
    /// <summary>
    /// 检测资源状态
    /// </summary>
    /// <param name="bundleName">bundle名</param>
    /// <returns></returns>
    public ZResourceStatus CheckAssetState(ZAssetBundleName bundleName, out ZUpdateTask task)
    {
        // Mirrors the asset-name overload, but looks up bundle info directly instead of going
        // through asset info.
        task = null;
        ZResourceStatus status = ZResourceStatus.None;
        var abInfo = m_ResourceLoader.GetABInfo(bundleName, ResourceRecord);
        if (abInfo != null)
        {
            var abObj = m_ResourceLoader.GetResourceObject(abInfo.AssetBundleName);
            if (abObj != null)
            {
                status = ZResourceStatus.BundleReady;
            }
            else
            {
                status = ZResourceStatus.BundleUnuse;
            }
        }
        else
        {
            var abInfo2 = m_ResourceLoader.GetABInfo(bundleName, UpdateResourceRecord);
            if (abInfo2 != null)
            {
                if (m_ResourceUpdater != null)
                {
                    task = m_ResourceUpdater.CheckUpdateInfoStatus(abInfo2.AssetBundleName, out status);
                }
            }

        }
        return status;
    }

    /// <summary>
    /// 获取资源包名
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public ZAssetBundleInfo GetResourceInfoForAssetName(string assetName)
    {
        // The main record wins whenever it knows the asset. If the main record holds the asset but
        // lacks its bundle info, this returns null without trying the update record.
        ZAssetInfo assetInfo = m_ResourceLoader.GetAssetInfo(assetName, m_ResourceRecord);
        if (assetInfo == null)
        {
            var assetInfo2 = m_ResourceLoader.GetAssetInfo(assetName, m_UpdateResourceRecord);
            if (assetInfo2 != null)
            {
                return m_ResourceLoader.GetABInfo(assetInfo2.AssetBundleName, m_UpdateResourceRecord);
            }
            else
            {
                return null;
            }
        }
        return m_ResourceLoader.GetABInfo(assetInfo.AssetBundleName, m_ResourceRecord);
    }

    public ZAssetBundleInfo GetABInfoForBundleName(ZAssetBundleName bundleName)
    {
        // Falls back to the update record only when the main record has no entry for the bundle.
        var abInfo = m_ResourceLoader.GetABInfo(bundleName, m_ResourceRecord);
        if (abInfo == null)
        {
            return m_ResourceLoader.GetABInfo(bundleName, m_UpdateResourceRecord);
        }
        else
        {
            return abInfo;
        }

    }


    #endregion


    #region 资源加载

    /// <summary>
    /// 同步加载资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pathName"></param>
    /// <param name="needInstantiate"></param>
    /// <returns></returns>
    public T LoadAssetSync<T>(string pathName, bool needInstantiate) where T : UnityEngine.Object    
    {
        return m_ResourceLoader.LoadAssetSync<T>(pathName, needInstantiate);
    }
    
    /// <summary>
    /// 加载资源
    /// </summary>
    public void LoadBundle(ZAssetBundleName resourceName, ZLoadAssetCallbacks loadAssetCallbacks = null)
    {
        // Without caller callbacks the load still runs, and its outcome is only logged.
        if (loadAssetCallbacks == null)
        {
            loadAssetCallbacks = new ZLoadAssetCallbacks(
                (assetName, asset, duration, userData) =>
                {
                    Debug.Log("LoadBundle success assetName:" + assetName + " duration:" + duration);
                },
                (assetName, status, errorMessage, userData) =>
                {
                    Debug.Log("LoadBundle fail assetName:" + assetName + " status:" + System.Enum.GetName(typeof(ZLoadResourceStatus), status) + " errorMessage:" + errorMessage);
                },
                (assetName, progress, userData) =>
                {
                    Debug.Log("LoadBundle progress assetName:" + assetName + " progress:" + progress);
                });
        }
        // Bundle loads use priority 0 and no user data.
        m_ResourceLoader.LoadBundle(resourceName, 0, loadAssetCallbacks, null);
    }

    /// <summary>
    /// 异步加载资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pathName"></param>
    /// <param name="needInstantiate"></param>
    /// <param name="callback"></param>
    public void LoadAsset<T>(string pathName,bool needInstantiate, Action<T> callback) where T : UnityEngine.Object
    {
        LoadAssetSuccessCallback loadAssetSuccessCallback = (assetName, asset, duration, userData) =>
        {
            // The callback always receives a value: null when the asset is missing, of another
            // type, or the load failed. Callers must handle null.
            T t = null;
            if (asset != null)
            {
                t = asset as T;
                if (needInstantiate)
                {
                    t = m_ResourceLoader.InstantiateAsset<T>(t);
                }
            }
            if (callback != null)
            {
                callback(t); 
            }
        };
    
        // On failure the caller is notified with null before the error is logged.
        LoadAssetFailureCallback loadAssetFailureCallback = (assetName, status, errorMessage, userData) =>
        {
            if (callback != null)
            {
                callback(null); 
            }
    
            Debug.LogErrorFormat("assetName:" + assetName + " status:" + System.Enum.GetName(typeof(ZLoadResourceStatus), status) + " errorMessage:" + errorMessage);
        };
    
        
        ZLoadAssetCallbacks loadAssetCallbacks = new ZLoadAssetCallbacks(loadAssetSuccessCallback, loadAssetFailureCallback);
    
        // Routed through the validating overload, which uses priority 0 and null user data.
        LoadAsset(pathName, typeof(T), loadAssetCallbacks);
    }

    /// <summary>
    /// 加载资源。
    /// </summary>
    /// <param name="assetName">要加载资源的名称。</param>
    /// <param name="assetType">要加载资源的类型。</param>
    /// <param name="loadAssetCallbacks">加载资源回调函数集。</param>
    public void LoadAsset(string assetName, Type assetType, ZLoadAssetCallbacks loadAssetCallbacks)
    {
        // Both public overloads reject an empty name or missing callbacks before reaching the
        // loader.
        if (string.IsNullOrEmpty(assetName))
        {
            throw new Exception("Asset name is invalid.");
        }

        if (loadAssetCallbacks == null)
        {
            throw new Exception("Load asset callbacks is invalid.");
        }

        m_ResourceLoader.LoadAsset(assetName, assetType,0 , loadAssetCallbacks, null);
    }

    /// <summary>
    /// 加载资源。
    /// </summary>
    /// <param name="assetName">要加载资源的名称。</param>
    /// <param name="assetType">要加载资源的类型。</param>
    /// <param name="priority">加载资源的优先级。</param>
    /// <param name="loadAssetCallbacks">加载资源回调函数集。</param>
    /// <param name="userData">用户自定义数据。</param>
    public void LoadAsset(string assetName, Type assetType, int priority, ZLoadAssetCallbacks loadAssetCallbacks, object userData)
    {
        if (string.IsNullOrEmpty(assetName))
        {
            throw new Exception("Asset name is invalid.");
        }

        if (loadAssetCallbacks == null)
        {
            throw new Exception("Load asset callbacks is invalid.");
        }

        m_ResourceLoader.LoadAsset(assetName, assetType, priority, loadAssetCallbacks, userData);
    }
    
    
    /// <summary>
    /// 卸载资源
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="unloadAllLoadedObjects"></param>
    public void UnloadAsset(string assetName, bool unloadAllLoadedObjects = true, bool isGc = true)
    {
        // Unloading works per bundle, so every asset that shares the resolved bundle is affected.
        // Names unknown to both records are ignored.
        var abInfo = GetResourceInfoForAssetName(assetName);
        if (abInfo != null)
        {
            Debug.Log("ZResourceManager UnloadAsset assetName:"+assetName);
            UnloadAsset(abInfo.AssetBundleName, unloadAllLoadedObjects);
        }
    }
    
    /// <summary>
    /// 卸载AB
    /// </summary>
    /// <param name="bundleName"></param>
    /// <param name="unloadAllLoadedObjects"></param>
    public void UnloadAsset(ZAssetBundleName bundleName, bool unloadAllLoadedObjects = true)
    {
        if (m_ResourceLoader== null)
        {
            return;
        }
        m_ResourceLoader.UnloadAsset(bundleName, unloadAllLoadedObjects);
    }
    

    /// <summary>
    /// 卸载
    /// </summary>
    /// <param name="isGc"></param>
    public void UnloadUnusedAssets(bool isGc = true)
    {
        // Requires SetResourceHelper to have been called first, because m_ResourceHelper is used
        // without a null check.
        m_ResourceHelper.UnloadUnusedAssets(isGc);
    }

        
    #endregion

    #region ResourceRecord
    /// <summary>
    /// 处理AB移除信息
    /// </summary>
    /// <param name="name"></param>
    public void ProcessABRemoveInfo(ZAssetBundleName name )
    {
        // Removes the bundle entry if it is present. Asset mappings pointing at the bundle are
        // cleared through RemoveAssetForResourceName even when the entry is absent.
        var abInfo =  ResourceRecord.GetABInfo(name);
        if (abInfo != null)
        {
            ResourceRecord.AssetBundleInfos.Remove(name);
        }
        ResourceRecord.RemoveAssetForResourceName(name);
    }

    /// <summary>
    /// 处理ABXmlInfo
    /// </summary>
    public void ProcessABInfo(ZAssetBundleName name, long length , string hash , ZLoadType loadType, bool storageInReadOnly)
    {
        // Clearing the old entry first keeps the Add on the next line from meeting an existing
        // key.
        ProcessABRemoveInfo(name);
        ResourceRecord.AssetBundleInfos.Add(name, new ZAssetBundleInfo(name, loadType, length, hash, true));
         ZResourceRecord record = UpdateResourceRecord;
        
        // Every asset that the update record assigns to this bundle is copied or re-pointed in the
        // main record, together with its dependency list. Only the main record changes, so the
        // update record's enumeration is left undisturbed.
        foreach (KeyValuePair<string, ZAssetInfo> assetInfo in record.AssetInfos)
        {     
            if (assetInfo.Value.AssetBundleName == name)
            {
                ProcessAssetInfo(assetInfo.Value.AssetName, name );
                
                ZAssetDependencyInfo zAssetDependencyInfo = record.GetAssetDependencyInfo(assetInfo.Value.AssetName);
                if (zAssetDependencyInfo != null)
                {
                    ProcesAssetDependencyInfo(assetInfo.Value.AssetName, zAssetDependencyInfo.GetDependencyAssetNames());
                }
            }
        }
    }

    /// <summary>
    /// 处理AssetInfo
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="resourceName"></param>
    private void ProcessAssetInfo(string assetName, ZAssetBundleName resourceName)
    {
        // Inserts the asset, or updates its existing entry, so repeated processing never adds a
        // duplicate key.
        ZAssetInfo assetInfo = ResourceRecord.GetAssetInfo(assetName);
        if (assetInfo != null)
        {
            assetInfo.SetResourceName(resourceName);
            
        }
        else
        {
            ResourceRecord.AssetInfos.Add(assetName, new ZAssetInfo(assetName, resourceName));
            
        }
    }
    
    /// <summary>
    /// 处理AssetDependencyInfo
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="dependencyAssetNames"></param>
    private void ProcesAssetDependencyInfo(string assetName, string[] dependencyAssetNames)
    {
        // Same insert-or-update rule for dependency lists, replacing any existing list wholesale.
        ZAssetDependencyInfo zAssetDependencyInfo = ResourceRecord.GetAssetDependencyInfo(assetName);
        if (zAssetDependencyInfo != null)
        {
            zAssetDependencyInfo.SetDependencyAssetNames(dependencyAssetNames);
        }
        else
        {
            ResourceRecord.AssetDependencyInfos.Add(assetName, new ZAssetDependencyInfo(assetName, dependencyAssetNames));
        }
    }
    #endregion
    /// <summary>
    /// Stored for outside callers; this class itself never consults it.
    /// </summary>
    public NetworkReachability InternetReachability
    {
        get { return m_InternetState; }
        set { m_InternetState = value; }
    }
    
    /// <summary>
    /// Only bundles whose load type is LoadFormCache are touched. For each one, Unity's Caching
    /// removes cached versions whose hash differs from the recorded one, and the result is logged.
    /// </summary>
    public void ClearOtherCachedVersionsBundle()
    {
        if (ResourceRecord != null)
        {
            foreach (KeyValuePair<ZAssetBundleName, ZAssetBundleInfo> assetInfo in ResourceRecord.AssetBundleInfos)
            {
                if (assetInfo.Value.LoadType == ZLoadType.LoadFormCache)
                {
                    var isSuccess = Caching.ClearOtherCachedVersions(assetInfo.Key.FullName, assetInfo.Value.ResourceHash128);
                    Debug.Log("ZResourceManager ClearBundle name:" + assetInfo.Key.FullName +" isSuccess:" +isSuccess +" hash128:" +assetInfo.Value.ResourceHash128);
                }
            }
        }
    }
    /// <summary>
    /// 加载图片或版本表
    /// 会生成临时纹理，应用后需要销毁
    /// </summary>
    /// <param name="filePath"></param>
    public Sprite LoadImageOrRaw(string filePath)
    {
        // Loads synchronously through another manager. A Sprite is returned as is, a Texture2D is
        // wrapped in a sprite, and a TextAsset's bytes are decoded into a new texture. Any other
        // type, or a failed decode, returns null.
        UnityEngine.Object obj = Singleton<ZResourceManager>.Instance.CreateSync<UnityEngine.Object>(filePath, false);
        if (obj == null)
            return null;
        
        Texture2D t = null;
        if (obj is Sprite)
            return obj as Sprite;

        if (obj is Texture2D)
             t = obj as Texture2D;
        else if (obj is TextAsset)
        {
            TextAsset bytes = obj as TextAsset;
            // The 2x2 size is only a starting point: LoadImage resizes the texture to the decoded
            // image.
            t = new Texture2D(2, 2);
            // HideAndDontSave keeps the texture out of automatic unloading, so it must be
            // destroyed explicitly. The name marks it for DestroyRawImageTexture.
            t.hideFlags = UnityEngine.HideFlags.HideAndDontSave;
            t.name = "__zen_dyn";
            if (!t.LoadImage(bytes.bytes))
            {
                // A texture that fails to decode is destroyed immediately so it cannot leak.
                UnityEngine.Object.Destroy(t);
                t = null;
            }
        }
        
        if (t == null)
            return null;

        // The sprite covers the whole texture with a centred pivot. Example: a 256x128 image gives
        // the rect (0, 0, 256, 128) with pivot (0.5, 0.5).
        Sprite sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f,0.5f));
        return sprite;
    }

    /// <summary>
    /// 销毁RawImage图片
    /// </summary>
    /// <param name="image"></param>
    public void DestroyRawImageTexture(Image image)
    {
        // The override is cleared before anything is destroyed. Only textures carrying the marker
        // name set in LoadImageOrRaw are destroyed, so textures that came from Texture2D assets or
        // bundles are left alone.
        Sprite sprite = image.overrideSprite;
        image.overrideSprite = null;
        if (sprite)
        {
            if (sprite.texture)
            {
                Texture2D texture2D =  sprite.texture as Texture2D;
                if (texture2D.name == "__zen_dyn")
                {
                    UnityEngine.Object.Destroy(texture2D);
                }
            }
        }
    }

}
