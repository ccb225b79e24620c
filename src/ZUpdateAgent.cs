/*
 * Runs one download task at a time through an injected download helper, translating the helper's
 * update, complete and error events into task status, progress and a DownloadAgentChange callback.
 * Initialize must subscribe before Start, which marks the task started and hands its URI and hash
 * to the helper; the callback then receives null on progress or success and the error text on
 * failure. Complete and error both reset the helper and set Done. Shutdown disposes and
 * unsubscribes.
 */
using System;

public class ZUpdateAgent : ITaskAgent<ZUpdateTask>, IDisposable
{
    private readonly IDownloadAgentHelper m_Helper;
    private ZUpdateTask m_Task;
    private bool m_Disposed;

    /// <summary>
    /// Listener invoked with this agent and a message; the message is null except on errors.
    /// </summary>
    public Action<ZUpdateAgent, string> DownloadAgentChange;

    public ZUpdateAgent(IDownloadAgentHelper downloadAgentHelper)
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

    public ZUpdateTask Task
    {
        get { return m_Task; }
    }

    public void Initialize()
    {
        m_Helper.DownloadAgentHelperUpdate += OnAssetBundleAgentHelperUpdate;
        m_Helper.DownloadAgentHelperComplete += OnAssetBundleAgentHelperComplete;
        m_Helper.DownloadAgentHelperError += OnAssetBundleAgentHelperError;
    }

    /// <summary>
    /// Empty: progress arrives only through helper events, not polling.
    /// </summary>
    public void Update(float elapseSeconds, float realElapseSeconds)
    {
    }

    public void Shutdown()
    {
        Dispose();
        m_Helper.DownloadAgentHelperUpdate -= OnAssetBundleAgentHelperUpdate;
        m_Helper.DownloadAgentHelperComplete -= OnAssetBundleAgentHelperComplete;
        m_Helper.DownloadAgentHelperError -= OnAssetBundleAgentHelperError;
    }

    public void Start(ZUpdateTask task)
    {
        if (task == null)
        {
            throw new Exception("Task is invalid.");
        }

        m_Task = task;
        m_Task.Status = ZTaskStatus.Start;
        m_Task.Progress = 0f;
        if (DownloadAgentChange != null)
        {
            DownloadAgentChange(this, null);
        }

        // A synchronous throw from the helper is reported through the same error path as an
        // asynchronous failure.
        try
        {
            m_Helper.Download(task.DownloadUri, task.ResourceHash128);
        }
        catch (Exception exception)
        {
            OnAssetBundleAgentHelperError(this, new ZDownloadAgentHelperEventArgs(exception.Message));
        }
    }

    public void Reset()
    {
        m_Helper.Reset();

        m_Task = null;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (m_Disposed)
        {
            return;
        }

        // Only records disposal; no resources are released here.
        m_Disposed = true;
    }

    private void OnAssetBundleAgentHelperUpdate(object sender, ZDownloadAgentHelperEventArgs e)
    {
        // Status and progress are only written here when a listener is attached; without one the
        // task stays at Start until completion.
        if (DownloadAgentChange != null)
        {
            m_Task.Status = ZTaskStatus.Doing;
            m_Task.Progress = e.DownloadProgress;
            DownloadAgentChange(this, null);
        }
    }

    private void OnAssetBundleAgentHelperComplete(object sender, ZDownloadAgentHelperEventArgs e)
    {
        m_Helper.Reset();
        m_Task.Status = ZTaskStatus.Done;
        if (DownloadAgentChange != null)
        {
            m_Task.Progress = e.DownloadProgress;
            DownloadAgentChange(this, null);
        }

        m_Task.Done = true;
    }

    private void OnAssetBundleAgentHelperError(object sender, ZDownloadAgentHelperEventArgs e)
    {
        m_Helper.Reset();
        m_Task.Status = ZTaskStatus.Error;
        if (DownloadAgentChange != null)
        {
            DownloadAgentChange(this, e.ErrorMessage);
        }
        m_Task.Done = true;
    }


}
