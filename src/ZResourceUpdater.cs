/*
 * Queues asset bundle downloads and hands them to a task pool whose agents run them; each bundle
 * that finishes is recorded with the resource manager. Callers run CheckResourceComplete first and
 * may pull single bundles forward with StartUpdateAssetBundle. They then call UpdateResources to
 * release the whole queue. Update is polled, dispatches entries, and fires
 * ResourceUpdateAllComplete once nothing is queued or in flight. OnDownloadChange is subscribed on
 * every agent; it relays progress, requeues failed entries with a retry delay and lowers the
 * in-flight count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads bundles through a task pool. Entries from AddResourceUpdate wait in
/// m_UpdateWaitingInfo until UpdateResources is called. Bundles asked for one by one through
/// StartUpdateAssetBundle move to m_StartUpdateInfo, which is drained before and after that point.
/// </summary>
public class ZResourceUpdater
{
    private readonly List<ZUpdateInfo> m_UpdateWaitingInfo;
    private readonly ZResourceManagerEx m_ResourceManager;
    private readonly ZTaskPool<ZUpdateTask> m_TaskPool;
    private bool m_CheckResourcesComplete;
    private bool m_UpdateAllowed;
    private bool m_UpdateComplete;
    /// <summary>
    /// Upper bound checked against each entry's RetryCount when its download errors.
    /// </summary>
    private int m_RetryCount;
    /// <summary>
    /// Entries handed to the task pool and not yet reported Done or Error; Update treats the work
    /// as complete only when this is zero and both lists are empty.
    /// </summary>
    private int m_UpdatingCount;
    /// <summary>
    /// Smallest and largest priority passed to SetUpdateInfoPriority, both starting at 9999999.
    /// AddResourceUpdate gives new entries m_LowestPriority, so after SetUpdateInfoPriority(x,
    /// 10000005) later additions get 10000005, while a lower value such as 5 only moves
    /// m_HighestPriority.
    /// </summary>
    private int m_HighestPriority;
    private int m_LowestPriority;
    private readonly List<ZUpdateInfo> m_StartUpdateInfo;

    /// <summary>
    /// 重试等等时间
    /// </summary>
    private float m_RetryTime;

    /// <summary>
    /// 资源更新改变事件。
    /// </summary>
    public Action<ZUpdateTask, string> ResourceUpdateChange = null;

    /// <summary>
    /// 全部资源更新完成事件。
    /// </summary>
    public Action ResourceUpdateAllComplete = null;

    /// <summary>
    /// 初始化资源更新器的新实例。
    /// </summary>
    public ZResourceUpdater(ZResourceManagerEx resourceManager)
    {
        m_ResourceManager = resourceManager;
        m_TaskPool = new ZTaskPool<ZUpdateTask>();
        m_CheckResourcesComplete = false;
        m_UpdateWaitingInfo = new List<ZUpdateInfo>();
        m_UpdateAllowed = false;
        m_UpdateComplete = false;
        // Three retries: for an entry added at retry count 0, errors one to three requeue it and
        // the fourth drops it.
        m_RetryCount = 3;
        m_UpdatingCount = 0;
        // Seconds an errored entry waits before CheckCanUpdateInfo will pick it again; read once
        // here from the manager.
        m_RetryTime = m_ResourceManager.RetryTime;
        ResourceUpdateAllComplete = null;
        m_LowestPriority = 9999999;
        m_HighestPriority = 9999999;
        m_StartUpdateInfo = new List<ZUpdateInfo>();
    }
    public List<ZUpdateInfo> UpdateWaitingInfo
    {
        get
        {
            return m_UpdateWaitingInfo;
        }
    }


    /// <summary>
    /// 检查资源完成
    /// </summary>
    /// <param name="isReset"></param>
    public void CheckResourceComplete(bool isReset = false)
    {
        // A reset drops the queued entries and clears all three flags, so Update stops dispatching
        // until CheckResourceComplete() is called again. m_StartUpdateInfo and tasks already in
        // the pool keep their state.
        if (isReset)
        {
            m_CheckResourcesComplete = false;
            m_UpdateAllowed = false;
            m_UpdateComplete = false;
            m_UpdateWaitingInfo.Clear();
        }
        else
        {
            // Without a reset only the check flag is set and m_UpdateComplete is untouched, so
            // once completion has fired, dispatching resumes only after a reset.
            m_CheckResourcesComplete = true;
        }
        // Rebuilds every queued entry's DownloadUri from the manager's current prefix, so a prefix
        // change also reaches entries already queued.
        UpdateInfoUri();
    }

    /// <summary>
    /// 更新资源
    /// </summary>
    public void UpdateResources()
    {
        // Must follow CheckResourceComplete(). From here on, Update drains
        // m_UpdateWaitingInfo as well as m_StartUpdateInfo.
        if (!m_CheckResourcesComplete)
        {
            throw new Exception("You must check resources complete first.");
        }
        m_UpdateAllowed = true;
    }
    public void UpdateInfoUri()
    {
        for (int i = 0; i < m_UpdateWaitingInfo.Count; i++)
        {
            ZUpdateInfo waitingInfo = m_UpdateWaitingInfo[i];
            if (waitingInfo != null)
            {
                // Null entries are skipped; the URI is the prefix joined with the bundle's full
                // name.
                waitingInfo.DownloadUri = ZPath.GetCombinePath(m_ResourceManager.UpdatePrefixUri, waitingInfo.AssetBundleName.FullName);
            }
        }
    }
    /// <summary>
    /// Moves a queued bundle to m_StartUpdateInfo so that Update dispatches it even before
    /// UpdateResources. Returns Downloading when the bundle was moved. Returns DownloadWait when it
    /// is queued but no agent is free; it then stays queued. Returns None when it is not in
    /// m_UpdateWaitingInfo. Downloading means accepted, not started, since the task is created on a
    /// later Update.
    /// </summary>
    public ZResourceStatus StartUpdateAssetBundle(ZAssetBundleName resourceName)
    {
        ZResourceStatus result = ZResourceStatus.None;
        int infoIndex = -1;
        // The scan has no break, so when a name appears twice the last match is the one moved.
        for (int i = 0; i < m_UpdateWaitingInfo.Count; i++)
        {
            ZUpdateInfo waitingInfo = m_UpdateWaitingInfo[i];
            if (waitingInfo != null && resourceName == waitingInfo.AssetBundleName)
            {
                infoIndex = i;
            }
        }
        if (infoIndex != -1 )
        {
            if( m_TaskPool.FreeAgentCount > 0)
            { 
                ZUpdateInfo runInfo = m_UpdateWaitingInfo[infoIndex];
                m_UpdateWaitingInfo.RemoveAt(infoIndex);
                m_StartUpdateInfo.Add(runInfo);
                result = ZResourceStatus.Downloading;
            }
            else
            {
                result = ZResourceStatus.DownloadWait;
            }
        }
        return result;
    }
    /// <summary>
    /// 添加资源更新。
    /// </summary>
    public void AddResourceUpdate(ZAssetBundleName resourceName, long length, Hash128 hash128, int retryCount)
    {
        // No URI is passed here; UpdateInfoUri, run by CheckResourceComplete, assigns it, so
        // entries added later get one only when UpdateInfoUri runs again.
        m_UpdateWaitingInfo.Add(new ZUpdateInfo(resourceName, length, hash128, retryCount, m_LowestPriority));
    }


    /// <summary>
    /// 检查资源下载
    /// </summary>
    /// <param name="resourceName"></param>
    /// <param name="status"></param>
    public ZUpdateTask CheckUpdateInfoStatus(ZAssetBundleName resourceName,out ZResourceStatus status)
    {
        status = ZResourceStatus.None;
        ZUpdateTask task = m_TaskPool.GetWaitOrWorkingTask(delegate (ZUpdateTask data)
        {
            ZUpdateInfo info = data.UserData as ZUpdateInfo;
            if(info != null && info.AssetBundleName == resourceName)
            {
                return true;
            }
            return false;
        });
        if (task != null)
        {
            if(task.Status == ZTaskStatus.Doing || task.Status == ZTaskStatus.Start)
            {
                status = ZResourceStatus.Downloading;
            }
            else if(task.Status == ZTaskStatus.Todo)
            {
                status = ZResourceStatus.DownloadWait;
            }
            else if(task.Status == ZTaskStatus.Done)
            {
                status = ZResourceStatus.BundleUnuse;
            }
        }
        // Checked after the pool, so an entry still in the queue reports DownloadWait whatever the
        // pool's task said.
        for(int i = 0;i< m_UpdateWaitingInfo.Count; i++)
        {
            ZUpdateInfo waitingInfo = m_UpdateWaitingInfo[i];
            if (resourceName == waitingInfo.AssetBundleName)
            {
                status = ZResourceStatus.DownloadWait;
                break;
            }

        }
        if(status == ZResourceStatus.None)
        {
            for (int i = 0; i < m_StartUpdateInfo.Count; i++)
            {
                ZUpdateInfo waitingInfo = m_StartUpdateInfo[i];
                if (resourceName == waitingInfo.AssetBundleName)
                {
                    status = ZResourceStatus.DownloadWait;
                    break;
                }

            }
        }
        return task;
    }
    public void SetUpdateInfoPriority(ZAssetBundleName name, int priority)
    {
        // The range is widened even when no queued entry has this name; only the first match takes
        // the priority, and the new order applies only after UpdateInfoSort.
        if (priority < m_HighestPriority)
        {
            m_HighestPriority = priority;
        }
        if (priority > m_LowestPriority)
        {
            m_LowestPriority = priority;
        }
        for (int i = 0; i < m_UpdateWaitingInfo.Count; i++)
        {
            ZUpdateInfo waitingInfo = m_UpdateWaitingInfo[i];
            if (name == waitingInfo.AssetBundleName)
            {
                waitingInfo.Priority = priority;
                break;
            }
        }
    }
    public void UpdateInfoSort()
    {
        // Ordering comes from ZUpdateInfo's own comparison; without a sort, CheckCanUpdateInfo
        // takes entries in insertion order.
        m_UpdateWaitingInfo.Sort();
    }
    /// <summary>
    /// 资源更新器轮询。
    /// </summary>
    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        // While offline the pool is not ticked and nothing is dispatched, but retry waits are
        // measured in wall-clock time and keep running out.
        if (m_TaskPool == null || m_ResourceManager.InternetReachability == NetworkReachability.NotReachable) return;
        
        m_TaskPool.Update(elapseSeconds, realElapseSeconds);
        if (m_ResourceManager != null && !m_UpdateComplete)
        {
            if (m_CheckResourcesComplete)
            {
                if (m_UpdateAllowed)
                {
                    // At most one entry per list is dispatched per call.
                    if (m_StartUpdateInfo.Count > 0 && m_TaskPool.FreeAgentCount > 0)
                    {
                        CheckCanUpdateInfo(m_StartUpdateInfo);
                    }
                    if (m_UpdateWaitingInfo.Count > 0 && m_TaskPool.FreeAgentCount > 0)
                    {
                        CheckCanUpdateInfo(m_UpdateWaitingInfo);
                    }
                }
                else
                {
                    
                    // Before UpdateResources only bundles pulled forward by StartUpdateAssetBundle
                    // are dispatched; the main queue waits.
                    if (m_StartUpdateInfo.Count > 0 && m_TaskPool.FreeAgentCount > 0)
                    {
                        CheckCanUpdateInfo(m_StartUpdateInfo);
                    }
                }
                
                
                // Completion fires once, because m_UpdateComplete then blocks all dispatching
                // until CheckResourceComplete(true) clears it. It can fire before UpdateResources
                // if both lists are empty and nothing is in flight.
                if (m_UpdatingCount <= 0 && m_UpdateWaitingInfo.Count <= 0 && m_StartUpdateInfo.Count <= 0)
                {
                    m_UpdateComplete = true;

                    if (ResourceUpdateAllComplete != null)
                    {
                        ResourceUpdateAllComplete();
                    }
                }
            }
        }
       
    }

    /// <summary>
    /// 查找可更新信息
    /// </summary>
    private void CheckCanUpdateInfo(List<ZUpdateInfo> infos)
    {
        // Takes the first entry that never failed or whose retry wait is over. With m_RetryTime 5
        // and a failure at time t, the entry is skipped at t+3 s (delta 3) and taken at t+5 s
        // (delta 5). A fresh entry behind it is taken at once.
        int updateInfoIndex = -1;
        for(int i = 0;i < infos.Count;i++ )
        {
            ZUpdateInfo updateInfo = infos[i];
            if (updateInfo != null)
            {
                if (updateInfo.RetryTime == null)
                {
                    updateInfoIndex = i;
                    break;
                }
                DateTime d = DateTime.Now;
                float delta = (float)(d - updateInfo.RetryTime.Value).TotalSeconds;
                if (delta >= m_RetryTime)
                {
                    Debug.Log("ZResourceManager Updater error retry url:" + updateInfo.DownloadUri + " Wait EndTime:" + d.ToString("yyyy-MM-dd HH:mm:ss:ff") + " delta:" + delta);
                    updateInfoIndex = i;
                    // Cleared so that a later error starts a new wait; OnDownloadChange sets it
                    // again on failure.
                    updateInfo.RetryTime = null;
                    break;
                }
            }
        }
        if (updateInfoIndex != -1)
        {
            ZUpdateInfo updateInfo = infos[updateInfoIndex];
            infos.RemoveAt(updateInfoIndex);
            // The entry itself becomes the task's UserData, which OnDownloadChange and
            // CheckUpdateInfoStatus read back; the priority stays at AddDownload's default of 0.
            AddDownload(updateInfo.DownloadUri, updateInfo.ResourceHash128, updateInfo);
            // Lowered again by OnDownloadChange when this task reports Done or Error.
            m_UpdatingCount++;
        }
    }


    public void AddUpdaterAgentHelper(IDownloadAgentHelper downloadAgentHelper)
    {
        // 创建&加入资源下载代理辅助器。
        ZUpdateAgent agent = new ZUpdateAgent(downloadAgentHelper);
        // Each agent built here reports its task changes to OnDownloadChange, which does all the
        // requeue and counting work.
        agent.DownloadAgentChange += OnDownloadChange;
        m_TaskPool.AddAgent(agent);
    }

    /// <summary>
    /// 关闭并清理资源更新器。
    /// </summary>
    public void Shutdown()
    {
        // Only the main queue and the pool are cleared; the flags, m_UpdatingCount and
        // m_StartUpdateInfo keep their values.
        m_UpdateWaitingInfo.Clear();
        m_TaskPool.Shutdown();
    }

    /// <summary>
    /// 增加资源下载。
    /// </summary>
    /// <param name="downloadUrl">下载远程地址。</param>
    /// <param name="hash128">比较信息。</param>
    /// <param name="priority">资源优先级。</param>
    /// <param name="data">自定义信息。</param>
    private void AddDownload(string downloadUrl, Hash128 hash128, object data, int priority = 0)
    {

        ZUpdateTask updateTask = new ZUpdateTask(downloadUrl, hash128, priority, data);
        m_TaskPool.AddTask(updateTask);
    }

    /// <summary>
    /// 资源下载代理辅助器状态更新事件处理函数。
    /// </summary>
    /// <param name="agent">下载资源代理辅助器。</param>
    /// <param name="errMsg">错误信息。</param>
    private void OnDownloadChange(ZUpdateAgent agent, string errMsg)
    {
        // Changes without an agent, a task or ZUpdateInfo user data are ignored, so they never
        // touch the counters or the lists.
        if (agent == null)
        {
            return;
        }

        ZUpdateTask task = agent.Task;
        if (task != null)
        {
            ZUpdateInfo userData = task.UserData as ZUpdateInfo;
            if (userData == null)
            {
                return;
            }
            switch (task.Status)
            {
                // Start and Doing only forward progress to listeners, with no message.
                case ZTaskStatus.Start:
                    if (ResourceUpdateChange != null)
                    {
                        ResourceUpdateChange(task, null);
                    }
                    break;
                case ZTaskStatus.Doing:
                    if (ResourceUpdateChange != null)
                    {
                        ResourceUpdateChange(task, null);
                    }
                    break;
                case ZTaskStatus.Error:
                    if (ResourceUpdateChange != null)
                    {
                        ResourceUpdateChange(task, errMsg);
                    }
                    // The entry goes back to whichever list is being drained now and is retried
                    // after m_RetryTime. Each error adds one to RetryCount; past m_RetryCount
                    // retries the entry is dropped, so the update can still complete.
                    m_UpdatingCount--;
                    userData.RetryCount += 1;
                    // For an entry added at retry count 0, the fourth error makes it 4 and the
                    // entry is dropped; m_UpdatingCount has already been lowered, so completion is
                    // not held back.
                    if (userData.RetryCount > m_RetryCount)
                    {
                        break;
                    }
                    userData.RetryTime = System.DateTime.Now;
                    Debug.Log("ZResourceManager Updater error url:" + userData.DownloadUri + " retry Wait StartTime:" + userData.RetryTime.Value.ToString("yyyy-MM-dd HH:mm:ss:ff"));
                    // The target list follows m_UpdateAllowed at the moment of the error, so a
                    // pulled-forward bundle that fails after UpdateResources rejoins the main
                    // queue.
                    if (m_UpdateAllowed)
                    {
                        m_UpdateWaitingInfo.Add(userData);
                    }else
                    {
                        m_StartUpdateInfo.Add(userData);
                    }
                    break;
                case ZTaskStatus.Done:
                    // The manager records the bundle as cache-loaded and not read-only before
                    // listeners are told; the in-flight count drops last.
                    m_ResourceManager.ProcessABInfo(userData.AssetBundleName, userData.Length, userData.ResourceHash128.ToString(), ZLoadType.LoadFormCache, false);
                    if (ResourceUpdateChange != null)
                    {
                        ResourceUpdateChange(task, null);
                    }
                    m_UpdatingCount--;

                    break;
            }
            // Logged for every change, including an error that dropped the entry.
            Debug.Log("ZResourceManager Updater OnDownloadChange url:" + userData.DownloadUri + " id:" + task.SerialId + " progress:" + task.Progress + " state:" + task.Status + " msg:" + (errMsg == null ? string.Empty : errMsg));

        }

    }

}
