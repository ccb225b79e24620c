/*
 * Decides, for each asset bundle, whether it loads from the read-only install folder, loads from
 * Unity's cache, or must be downloaded, by comparing version lists. InitCheckResources reconciles
 * the saved "resource" record with the newest local "list". When the saved version is older than
 * the remote one, CheckResources downloads the remote list to list.bak. On success the backup
 * replaces "list" and ParseRemoteList diffs it against the saved record; on failure, Update
 * retries after a countdown. DiffRecord fills m_CheckInfos, RefreshCheckInfoStatus turns them into
 * load types and counters, and DealDownloadStatForResourceRecord saves the record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 资源检查器
/// </summary>
public class ZResourceChecker
{
    private readonly ZResourceManagerEx m_ResourceManager;
    /// <summary>
    /// Per-bundle comparison state keyed by bundle name. It is cleared at the start of
    /// InitCheckResources and ParseRemoteList and filled by DiffRecord.
    /// </summary>
    private readonly Dictionary<ZAssetBundleName, ZCheckInfo> m_CheckInfos;
    private IDownloadManager m_DownloadManager;
    private bool m_RemotetReady;
    private bool m_LocalReady;
    private ZResourceChecker m_ResourceChecker;
    /// <summary>
    /// One call for each bundle that needs an update, with its remote length and hash; the next two
    /// report success with removed count, update count and total length, or failure with a message.
    /// </summary>
    public Action<ZAssetBundleName, long, Hash128> ABNeedUpdateCallback;
    public Action<int, int, long> ABCheckCompleteSuccessCallback;
    public Action<string> ABCheckCompleteFailCallBack;
    /// <summary>
    /// Rebuilt by RefreshCheckInfoStatus and reported through the success callback. They keep their
    /// last values until the next refresh or Shutdown.
    /// </summary>
    private int removedCount;
    private int updateCount;
    private long updateTotalLength;
    /// <summary>
    /// Retry countdown in seconds; -1 means no retry is pending.
    /// </summary>
    private float m_ZRetryListDelta = -1;
    /// <summary>
    /// The 30 default is replaced in the constructor by the manager's RetryTime.
    /// </summary>
    private float m_ZRetryTime = 30.0f;

    /// <summary>
    /// 初始化资源检查器的新实例。
    /// </summary>
    public ZResourceChecker(ZResourceManagerEx resourceManager)
    {
        m_ResourceManager = resourceManager;
        m_CheckInfos = new Dictionary<ZAssetBundleName, ZCheckInfo>();
        m_LocalReady = false;
        m_RemotetReady = false;
        ABNeedUpdateCallback = null;
        ABCheckCompleteSuccessCallback = null;
        ABCheckCompleteFailCallBack = null;
        removedCount = 0;
        updateCount = 0;
        updateTotalLength = 0;
        m_ZRetryTime = m_ResourceManager.RetryTime;
    }
    /// <summary>
    /// 设置下载管理器
    /// </summary>
    /// <param name="downloadManager">下载管理器</param>
    public void SetDownloadManager(IDownloadManager downloadManager)
    {
        if (downloadManager == null)
        {
            throw new Exception("Download manager is invalid.");
        }

        // Must be set before CheckResources needs to download. The handlers receive every download
        // of this manager and filter on user data.
        m_DownloadManager = downloadManager;
        m_DownloadManager.DownloadSuccess += OnDownloadSuccess;
        m_DownloadManager.DownloadFailure += OnDownloadFailure;
    }

    /// <summary>
    /// 关闭并清理资源检查器。
    /// </summary>
    public void Shutdown()
    {
        // Resetting the countdown to -1 also cancels a pending list retry.
        removedCount = 0;
        updateCount = 0;
        updateTotalLength = 0;
        m_ZRetryListDelta = -1;
        m_CheckInfos.Clear();
    }
    /// <summary>
    /// 资源检查器轮询。
    /// </summary>
    /// <param name="elapseSeconds">逻辑流逝时间，以秒为单位。</param>
    /// <param name="realElapseSeconds">真实流逝时间，以秒为单位。</param>
    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        // Counts down on logical time until the value drops to -1 or below. Example: with a retry
        // time of 30 and 0.5 seconds per frame, the download is added again after 62 frames, about
        // 31 seconds.
        if (m_ZRetryListDelta > -1)
        {
            m_ZRetryListDelta -= elapseSeconds;
            if (m_ZRetryListDelta <= -1)
            {
                Debug.Log("ZResourceManager Checker DownloadFailure retry wait end");
                AddDowanLoadRemoteList();
            }
        }
    }

    /// <summary>
    /// 开始检查资源完整性。
    /// </summary>
    public void InitCheckResources(Action callback)
    {
        // The saved record and the read-write list are read with File. The read-only list is read
        // through the streaming-assets helpers.
        string resourceRecordFile = Path.Combine(m_ResourceManager.ReadWritePath, "resource");
        string readWriteListFile = Path.Combine(m_ResourceManager.ReadWritePath, "list");
        string readOnlyListFile = Path.Combine(m_ResourceManager.ReadOnlyPath, "list");

        Debug.LogFormat("OTA Procedure >> InitCheckResources {0}, {1}, {2}", resourceRecordFile, readWriteListFile, readOnlyListFile);

        string readOnlyList = null;
        string readWriteList = null;
        string fileResourceStr = null;
        if (File.Exists(readWriteListFile))
        {
            readWriteList = File.ReadAllText(readWriteListFile, Encoding.UTF8);
        }
        if (GameUtils.IsFileExistInStreamingAssetsPath(readOnlyListFile))
        {
            readOnlyList = GameUtils.ReadFileFromStreamingAssetsPath(readOnlyListFile);
        }
        if (File.Exists(resourceRecordFile))
        {
            fileResourceStr = File.ReadAllText(resourceRecordFile, Encoding.UTF8);
        }

        // A missing list is only logged; the steps below then find nothing to diff.
        if (string.IsNullOrEmpty(readWriteList) && string.IsNullOrEmpty(readOnlyList))
        {
            Debug.LogErrorFormat("load {0} file error", "list");
        }

        m_CheckInfos.Clear();
        bool needSave = false;

        ZResourceRecord fileResourceRecord = new ZResourceRecord();

        // First run, with no saved record: the read-only list is diffed against itself in
        // read-only mode, so bundles present in the install folder are marked LoadFromFile.
        if (string.IsNullOrEmpty(fileResourceStr))
        {
            ZResourceRecord readOnlyResourceRecord = new ZResourceRecord();
            if (readOnlyResourceRecord.Init(readOnlyList))
            {
                needSave = DiffRecord(readOnlyResourceRecord, readOnlyResourceRecord, true, null);
                if (needSave)
                {
                    UpdateResourceRecord(readOnlyResourceRecord);
                }
            }
        }
        else
        {
            ZResourceRecord readWriteResourceRecord = new ZResourceRecord();
            ZResourceRecord readOnlyResourceRecord = new ZResourceRecord();
            if (fileResourceRecord.Init(fileResourceStr))
            {
                // CopyFrom shares the parsed dictionaries, so DiffRecord's changes to
                // fileResourceRecord's bundle infos also land in the manager's ResourceRecord.
                m_ResourceManager.ResourceRecord.CopyFrom(fileResourceRecord);
                ZResourceRecord targetVersionFile = null;
                bool useReadOnlyFile = false;

                // How the target list is chosen. With only a read-only list, it is used in
                // read-only mode. With both lists, read-only wins only with a strictly higher
                // version: 5 beats 4, but 5 against 5 picks read-write. If one list fails to
                // parse, the other is used without read-only mode. With only a read-write list,
                // nothing is diffed.
                if (string.IsNullOrEmpty(readWriteList) && !string.IsNullOrEmpty(readOnlyList))
                {
                    targetVersionFile = new ZResourceRecord();
                    targetVersionFile.Init(readOnlyList);
                    useReadOnlyFile = true;
                }
                else if (!string.IsNullOrEmpty(readWriteList) && !string.IsNullOrEmpty(readOnlyList))
                {
                    bool IsReadOnlyInit = readOnlyResourceRecord.Init(readOnlyList);
                    bool IsReadWriteInit = readWriteResourceRecord.Init(readWriteList);
                    if ((IsReadOnlyInit == true) && (IsReadWriteInit == true))
                    {
                        Debug.LogFormat("ZResourceManager readOnlyResourceRecord Version:{0} readWriteResourceRecord Version:{1}",
                            readOnlyResourceRecord.Version, readWriteResourceRecord.Version);
                        if (readOnlyResourceRecord.Version > readWriteResourceRecord.Version)
                        {
                            targetVersionFile = readOnlyResourceRecord;
                            useReadOnlyFile = true;
                        }
                        else
                        {
                            targetVersionFile = readWriteResourceRecord;
                        }
                    }
                    else if (IsReadWriteInit)
                    {
                        targetVersionFile = readWriteResourceRecord;
                    }
                    else if (IsReadOnlyInit)
                    {
                        targetVersionFile = readOnlyResourceRecord;
                    }
                }
                if (targetVersionFile != null)
                {
                    // readOnlyResourceRecord may still be empty here; DiffRecord reads it only
                    // when useReadOnlyFile is false.
                    needSave = DiffRecord(targetVersionFile, fileResourceRecord, useReadOnlyFile, readOnlyResourceRecord);
                    if (needSave)
                    {
                        UpdateResourceRecord(targetVersionFile);
                    }
                }
            }
        }
        // Saving, which also refreshes load types and counters, happens only after a diff ran on
        // two non-empty records.
        if (needSave)
        {
            DealDownloadStatForResourceRecord();
        }
        // The callback runs whatever the outcome, including when no list was found.
        if (callback != null)
        {
            callback();
        }
    }

    private void UpdateResourceRecord(ZResourceRecord targetVersionFile)
    {
        // Version is set on its own because CopyFrom carries only the dictionaries.
        m_ResourceManager.UpdateResourceRecord.Version = targetVersionFile.Version;
        m_ResourceManager.UpdateResourceRecord.CopyFrom(targetVersionFile);
    }

    /// <summary>
    /// 开始检查资源完整性。
    /// </summary>
    public void CheckResources(uint remoteVersion)
    {
        Debug.LogFormat("ZResourceManager ResourceRecord Version:{0} remoteVersion:{1}",
            m_ResourceManager.ResourceRecord.Version, remoteVersion);
        // The remote list is fetched only when the saved version is strictly lower. Otherwise
        // success is reported with the counters from the last refresh, which are zero if none has
        // run.
        if (m_ResourceManager.ResourceRecord.Version < remoteVersion)
        {
            if (m_DownloadManager == null)
            {
                Debug.LogError("You must set download manager first.");
                return;
            }
            
            AddDowanLoadRemoteList();            
        }
        else
        {
            if (ABCheckCompleteSuccessCallback != null)
            {
                ABCheckCompleteSuccessCallback(removedCount, updateCount, updateTotalLength);
            }
        }
    }

    private void AddDowanLoadRemoteList()
    {
        // The download goes to list.bak beside the live list, so an interrupted download leaves
        // the current list in place. This checker is the user data the download handlers match on.
        string listpath = ZPath.GetCombinePath(m_ResourceManager.ReadWritePath, "list");
        string savepath = listpath + ".bak";
        string listUrl = ZPath.GetCombinePath(m_ResourceManager.UpdatePrefixUri, "list");
        m_DownloadManager.AddDownload(savepath, listUrl, this);
    }

    private void ParseRemoteList()
    {
        Debug.Log("ZResourceManager Checker ParseRemoteList list");

        try
        {
            m_CheckInfos.Clear();

            string readWriteListFile = Path.Combine(m_ResourceManager.ReadWritePath, "list");
            // Reads the list that OnDownloadSuccess has just moved into place. An IO error here
            // goes to the catch and the fail callback.
            string remoteListV = File.ReadAllText(readWriteListFile, Encoding.UTF8);
            ZResourceRecord remoteRecord = new ZResourceRecord();
            ZResourceRecord readOnlyResourceRecord = new ZResourceRecord();

            string readOnlyListFile = Path.Combine(m_ResourceManager.ReadOnlyPath, "list");
            bool readOnlyInited = false;
            // The read-only list is optional; when it is missing, the record stays empty and
            // DiffRecord finds no read-only entries in it.
            if (GameUtils.IsFileExistInStreamingAssetsPath(readOnlyListFile))
            {
                string readOnlyList = GameUtils.ReadFileFromStreamingAssetsPath(readOnlyListFile);
                readOnlyInited = readOnlyResourceRecord.Init(readOnlyList);
            }
            if (remoteRecord.Init(remoteListV))
            {
                // In remote mode isUseReadOnly is false, so install-folder bundles take their
                // length and hash from the read-only list rather than the remote one.
                if (DiffRecord(remoteRecord, m_ResourceManager.ResourceRecord, false, readOnlyResourceRecord))
                {
                    UpdateResourceRecord(remoteRecord);
                    if (m_ResourceManager.ResourceUpdater != null)
                    {
                        m_ResourceManager.ResourceUpdater.CheckResourceComplete(true);
                    }
                    DealDownloadStatForResourceRecord();
                }
            }
            // Success is reported even when the remote list did not parse or the diff did not run.
            // The counters then keep their previous values.
            if (ABCheckCompleteSuccessCallback != null)
            {
                ABCheckCompleteSuccessCallback(removedCount, updateCount, updateTotalLength);
            }
        }
        catch (Exception exception)
        {

            if (ABCheckCompleteFailCallBack != null)
            {
                ABCheckCompleteFailCallBack(string.Format("ParseRemoteList error {0}", exception.Message));
            }
        }
    }    

    /// <summary>
    /// Returns true only when both records are non-null and non-empty, and only then writes to
    /// m_CheckInfos. Target bundles get version info. Local bundles get read-write info when
    /// Unity's cache holds that exact name and hash, or read-only info when the file is in the
    /// install folder. Bundle infos matched to the install folder are switched in place to
    /// LoadFromFile and read-only storage. readOnlyRecord may be null only while isUseReadOnly is
    /// true.
    /// </summary>
    private bool DiffRecord(ZResourceRecord recordTarget, ZResourceRecord recordLocal,
        bool isUseReadOnly, ZResourceRecord readOnlyRecord)
    {
        if (recordTarget != null && !recordTarget.IsEmpty() && recordLocal != null && !recordLocal.IsEmpty())
        {
            Dictionary<ZAssetBundleName, ZAssetBundleName> targetWaiting = new Dictionary<ZAssetBundleName, ZAssetBundleName>();
            foreach (var info in recordTarget.AssetBundleInfos)
            {
                SetCheckInfo(info.Key, info.Value.Length, info.Value.ResourceHash128);
                string filePath = Path.Combine(m_ResourceManager.ReadOnlyPath, info.Key.FullName);
                
                // In read-only mode, a target bundle found in the install folder is claimed here.
                // targetWaiting keeps the second loop from recording it again from the local side.
                if (isUseReadOnly && (GameUtils.IsFileExistInStreamingAssetsPath(filePath)))
                {
                    info.Value.SetLoadType(ZLoadType.LoadFromFile);
                    info.Value.SetStorageInReadOnly(true);
                    SetReadOnlyInfo(info.Key, info.Value.Length, info.Value.ResourceHash128);
                    targetWaiting.Add(info.Key, info.Key);
                }
            }

            foreach (var info in recordLocal.AssetBundleInfos)
            {
                string filePath = Path.Combine(m_ResourceManager.ReadOnlyPath, info.Key.FullName);

                // The cache check comes first, so a bundle that is both cached and in the install
                // folder is recorded as read-write.
                if (Caching.IsVersionCached(info.Key.FullName, info.Value.ResourceHash128))
                {
                    SetReadWriteInfo(info.Key, info.Value.Length, info.Value.ResourceHash128);
                }
                else if ((GameUtils.IsFileExistInStreamingAssetsPath(filePath))
                            && (false == targetWaiting.ContainsKey(info.Key)))
                {
                    info.Value.SetLoadType(ZLoadType.LoadFromFile);
                    info.Value.SetStorageInReadOnly(true);
                    if (isUseReadOnly == false)
                    {
                        // Linear scan of the read-only list for this bundle. If the bundle is
                        // absent, no read-only info is set, although the local info was already
                        // switched to LoadFromFile above.
                        foreach (var readOnlyInfo in readOnlyRecord.AssetBundleInfos)
                        {
                            if (readOnlyInfo.Key == info.Key)
                            {
                                SetReadOnlyInfo(info.Key, readOnlyInfo.Value.Length, readOnlyInfo.Value.ResourceHash128);
                            }
                        }
                    }
                    else
                    {
                        SetReadOnlyInfo(info.Key, info.Value.Length, info.Value.ResourceHash128);
                    }
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Must follow UpdateResourceRecord, because the saved version is copied from the manager's
    /// UpdateResourceRecord.
    /// </summary>
    private void DealDownloadStatForResourceRecord()
    {
        RefreshCheckInfoStatus();

        Debug.LogFormat("ZResourceManager ResourceRecord Version:{0} UpdateResourceRecord Version:{1}",
            m_ResourceManager.ResourceRecord.Version, m_ResourceManager.UpdateResourceRecord.Version);
        m_ResourceManager.ResourceRecord.Version = m_ResourceManager.UpdateResourceRecord.Version;
        m_ResourceManager.ResourceRecord.Save();
    }

    private void RefreshCheckInfoStatus()
    {
        removedCount = 0;
        updateCount = 0;
        updateTotalLength = 0L;
        // For each bundle, the status from ZCheckInfo.RefreshStatus picks the manager call.
        // Install-folder and cached bundles are registered with their load type. Bundles needing
        // an update have their load type switched or their entry removed, and are counted. Disuse
        // is skipped, and any other status throws.
        foreach (KeyValuePair<ZAssetBundleName, ZCheckInfo> assetInfo in m_CheckInfos)
        {
            ZCheckInfo checkInfo = assetInfo.Value;
            checkInfo.RefreshStatus();
            if (checkInfo.Status == ZCheckStatus.StorageInReadOnly)
            {
                m_ResourceManager.ProcessABInfo(checkInfo.AssetBundleName, checkInfo.Length, checkInfo.Hash.ToString(), ZLoadType.LoadFromFile, true);
            }
            else if (checkInfo.Status == ZCheckStatus.StorageInReadWrite)
            {
                m_ResourceManager.ProcessABInfo(checkInfo.AssetBundleName, checkInfo.Length, checkInfo.Hash.ToString(), ZLoadType.LoadFormCache, false);
            }
            else if (checkInfo.Status == ZCheckStatus.NeedUpdateAdd
                || checkInfo.Status == ZCheckStatus.NeedUpdatReadWriteChange
                || checkInfo.Status == ZCheckStatus.NeedUpdateReadOnlyChange)
            {
                //更新readonly/readwrite的状态
                if (checkInfo.Status == ZCheckStatus.NeedUpdatReadWriteChange)
                {
                    ProcessABLoadType(checkInfo.AssetBundleName, ZLoadType.LoadFormCache, false);
                }
                else if (checkInfo.Status == ZCheckStatus.NeedUpdateReadOnlyChange)
                {
                    ProcessABLoadType(checkInfo.AssetBundleName, ZLoadType.LoadFromFile, true);
                }
                else if (checkInfo.Status == ZCheckStatus.NeedUpdateAdd)
                {
                    m_ResourceManager.ProcessABRemoveInfo(checkInfo.AssetBundleName);
                }
                // Example: two bundles of length 100 and 250 that need updates give updateCount 2
                // and updateTotalLength 350. The total uses Length, while the callback receives
                // RemoteLength.
                updateCount++;
                updateTotalLength += checkInfo.Length;
                if (ABNeedUpdateCallback != null)
                {
                    ABNeedUpdateCallback(checkInfo.AssetBundleName, checkInfo.RemoteLength, checkInfo.RemoteHash);
                }
            }
            else if (checkInfo.Status != ZCheckStatus.Disuse)
            {
                throw new Exception(string.Format("Check resources '{0}' error with unknown status.", checkInfo.AssetBundleName.FullName));
            }

            // NeedRemove is counted separately from the status branches above.
            if (checkInfo.NeedRemove)
            {
                removedCount++;
            }
        }
    }

    private void SetCheckInfo(ZAssetBundleName abName, long length, Hash128 hash)
    {
        ZCheckInfo abInfo = GetOrAddCheckInfo(abName);
        abInfo.SetVersionInfo(length, hash);
    }

    private void SetReadOnlyInfo(ZAssetBundleName abName, long length, Hash128 hash)
    {
        ZCheckInfo abInfo = GetOrAddCheckInfo(abName);
        abInfo.SetReadOnlyInfo(length, hash);
    }

    private void SetReadWriteInfo(ZAssetBundleName abName, long length, Hash128 hash)
    {
        ZCheckInfo abInfo = GetOrAddCheckInfo(abName);
        abInfo.SetReadWriteInfo(length, hash);
    }

    /// <summary>
    /// Shared by the three Set methods, so each bundle name has one ZCheckInfo that collects its
    /// version, read-only and read-write data.
    /// </summary>
    private ZCheckInfo GetOrAddCheckInfo(ZAssetBundleName abName)
    {
        ZCheckInfo abInfo = null;
        if (m_CheckInfos.TryGetValue(abName, out abInfo))
        {
            return abInfo;
        }
        abInfo = new ZCheckInfo(abName);
        m_CheckInfos.Add(abInfo.AssetBundleName, abInfo);
        return abInfo;
    }

    /// <summary>
    /// Replaces list with list.bak. Returns false when the backup is missing or a delete or move
    /// throws.
    /// </summary>
    private bool TryRecoverReadWriteList()
    {
        string listpath = Path.Combine(m_ResourceManager.ReadWritePath, "list");
        string savepath = listpath + ".bak";
        try
        {
            if (!File.Exists(savepath))
            {
                return false;
            }

            if (File.Exists(listpath))
            {
                File.Delete(listpath);
            }

            File.Move(savepath, listpath);
        }
        catch
        {
            return false;
        }
        return true;
    }

    private void OnDownloadSuccess(object sender, ZDownloadEventArgs e)
    {
        Debug.Log("ZResourceManager Checker Download list Success");
        // Downloads whose user data is not this checker are ignored.
        ZResourceChecker userData = e.UserData as ZResourceChecker;
        if (userData == null || userData != this)
        {
            return;
        }
        // Only the list's own success clears a pending retry countdown; another download's does not.
        m_ZRetryListDelta = -1;

        // The list is parsed only after the backup has become the live list. Otherwise the fail
        // callback reports the rename failure.
        if (TryRecoverReadWriteList())
        {
            ParseRemoteList();
        }
        else
        {
            if (ABCheckCompleteFailCallBack != null)
            {
                ABCheckCompleteFailCallBack("TryRecoverReadWriteList error");
            }
        }
    }

    private void OnDownloadFailure(object sender, ZDownloadEventArgs e)
    {
        ZResourceChecker userData = e.UserData as ZResourceChecker;
        if (userData == null || !object.ReferenceEquals(userData, this))
        {
            return;
        }

        // The partial list.bak is deleted before the retry countdown starts.
        if (File.Exists(e.DownloadPath))
        {
            File.Delete(e.DownloadPath);
        }

        Debug.Log("ZResourceManager Checker Download List Failure retry wait start");
        m_ZRetryListDelta = m_ZRetryTime;
    }

    /// <summary>
    /// 处理ABInfo的LoadType/StorageInReadOnly
    /// </summary>
    private void ProcessABLoadType(ZAssetBundleName bundleName, ZLoadType loadType, bool storageInReadOnly)
    {
        // Changes the manager's live ResourceRecord entry in place. A bundle not in that record is
        // ignored.
        ZAssetBundleInfo abInfo = m_ResourceManager.ResourceRecord.GetABInfo(bundleName);
        if (abInfo != null)
        {
            abInfo.SetLoadType(loadType);
            abInfo.SetStorageInReadOnly(storageInReadOnly);
        }
    }
}
