/*
 * Runs one bundle download task at a time on top of a download helper, turning the helper's
 * update, completion and error events into task status changes. Initialize subscribes to the
 * helper, and Start binds a task, marks it started and asks the helper to download. The three
 * handlers then write Status, Process and Done and raise DownloadAgentChange with the task and any
 * error text. Reset detaches the task's listener and unbinds it, and Shutdown unsubscribes from
 * the helper.
 */
using System;
using UnityEngine.Networking;

/// <summary>
/// 辅助器类。
/// </summary>
public class ZAssetBundleAgent : ITaskAgent<ZAssetBundleTask>, IDisposable
{
    private readonly IDownloadAgentHelper m_Helper;
    private ZAssetBundleTask m_Task;
    private bool m_Disposed;
    /// <summary>
    /// Multicast listener list: the manager adds its handler once when the agent is created, and
    /// Start adds the bound task's onTaskChange, so each report reaches both.
    /// </summary>
    public Action<ZAssetBundleTask, string> DownloadAgentChange;

    /// <summary>
    /// Throws without a helper, since every other member calls through m_Helper.
    /// </summary>
    public ZAssetBundleAgent(IDownloadAgentHelper downloadAgentHelper)
    {
        if (downloadAgentHelper == null)
        {
            throw new Exception("Download agent helper is invalid.");
        }

        m_Helper = downloadAgentHelper;
        m_Task = null;
        m_Disposed = false;

        DownloadAgentChange = null;
    }

    /// <summary>
    /// 获取下载任务。
    /// </summary>
    public ZAssetBundleTask Task
    {
        get
        {
            return m_Task;
        }
    }

    /// <summary>
    /// Must run before Start: the helper's Download throws while any of its three handlers is
    /// missing, and Start would then report that as a task error.
    /// </summary>
    public void Initialize()
    {
        m_Helper.DownloadAgentHelperUpdate += OnAssetBundleAgentHelperUpdate;
        m_Helper.DownloadAgentHelperComplete += OnAssetBundleAgentHelperComplete;
        m_Helper.DownloadAgentHelperError += OnAssetBundleAgentHelperError;
    }

    /// <summary>
    /// Empty: progress reaches the agent through the helper's events instead.
    /// </summary>
    public void Update(float elapseSeconds, float realElapseSeconds)
    {
    }

    /// <summary>
    /// Dispose only sets the disposed flag, so the three handlers are still removed afterwards.
    /// </summary>
    public void Shutdown()
    {
        Dispose();
        m_Helper.DownloadAgentHelperUpdate -= OnAssetBundleAgentHelperUpdate;
        m_Helper.DownloadAgentHelperComplete -= OnAssetBundleAgentHelperComplete;
        m_Helper.DownloadAgentHelperError -= OnAssetBundleAgentHelperError;
    }

    /// <summary>
    /// 开始处理任务。
    /// </summary>
    /// <param name="task">要处理的任务。</param>
    public void Start(ZAssetBundleTask task)
    {
        if (task == null)
        {
            throw new Exception("Task is invalid.");
        }

        // Status Start with Process 0 is what listeners see in the first report below.
        m_Task = task;
        m_Task.Status = ZTaskStatus.Start;
        m_Task.Process = 0;

        // The task's listener stays on the agent-wide list until Reset removes it, so without
        // Reset it would also receive later tasks' reports.
        if (Task.onTaskChange != null)
        {
            DownloadAgentChange += Task.onTaskChange;
        }

        if (DownloadAgentChange != null)
        {
            DownloadAgentChange(Task, null);
        }

        // A failure thrown while starting the download goes down the same path as a failed
        // request, so the task ends as Error with Done set.
        try
        {
            m_Helper.Download(task.DownloadUri, task.Hash, task.Name);
        }
        catch (Exception exception)
        {
            OnAssetBundleAgentHelperError(this, new ZDownloadAgentHelperEventArgs(exception.Message));
        }
    }

    /// <summary>
    /// 重置下载辅助器。
    /// </summary>
    public void Reset()
    {
        // Reads Task before clearing it, so Reset needs a bound task. The listener is removed from
        // both the list and the task, so a reused task is not reported to twice.
        m_Helper.Reset();
        if (Task.onTaskChange != null)
        {
            DownloadAgentChange -= Task.onTaskChange;
            Task.onTaskChange = null;
        }
        m_Task = null;
    }

    /// <summary>
    /// 关闭并清理下载辅助器。
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only records disposal; the flag makes any later call return at once.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (m_Disposed)
        {
            return;
        }

        m_Disposed = true;
    }

    /// <summary>
    /// Status and Process are written only when a listener exists; otherwise an update changes
    /// nothing.
    /// </summary>
    private void OnAssetBundleAgentHelperUpdate(object sender, ZDownloadAgentHelperEventArgs e)
    {
        if (DownloadAgentChange != null)
        {
            m_Task.Status = ZTaskStatus.Doing;
            m_Task.Process = e.DownloadProgress;
            DownloadAgentChange(m_Task, null);
        }
    }

    /// <summary>
    /// Pulls the bundle out of the finished request only when the manager has no loader under this
    /// name. The manager's listener then sees Done and registers the task itself as the loader.
    /// </summary>
    private void OnAssetBundleAgentHelperComplete(object sender, ZDownloadAgentHelperEventArgs e)
    {
        m_Task.Status = ZTaskStatus.Done;
        if (DownloadAgentChange != null)
        {
            m_Task.Process = e.DownloadProgress;
            if (ZAssetBundleManager.Instance.GetBaseBundleByName(m_Task.Name) == null && e.DownloadRequest != null)
            {
                m_Task.AssetBundle = DownloadHandlerAssetBundle.GetContent(e.DownloadRequest);
            }
            DownloadAgentChange(m_Task, null);
        }

        // Done is set after the listeners run, whether or not any exist.
        m_Task.Done = true;
    }

    /// <summary>
    /// Passes the helper's error text to listeners; Process keeps its last value.
    /// </summary>
    private void OnAssetBundleAgentHelperError(object sender, ZDownloadAgentHelperEventArgs e)
    {
        m_Task.Status = ZTaskStatus.Error;
        if (DownloadAgentChange != null)
        {
            DownloadAgentChange(m_Task, e.ErrorMessage);
        }

        m_Task.Done = true;
    }
}
