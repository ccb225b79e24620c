/*
 * Queues URL downloads and runs at most three at a time through UnityWebRequest. Each frame it
 * first collects finished requests, then starts queued ones in the order they were added. A
 * finished request is saved to its path and reported through DownloadSuccess or DownloadFailure,
 * with the task's serial id and user data. Reachability is read once at construction and changes
 * only through InternetReachability. While it is NotReachable, queued tasks keep waiting but
 * running ones are still collected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 下载管理器。Downloads a URL to a file through UnityWebRequest; ZDownloadComponent pumps Update
/// every frame. No new download starts while the network is not reachable.
/// </summary>
public class ZDownloadManager : SingletonNew<ZDownloadManager>, IDownloadManager
{
    /// <summary>
    /// One queued or running download; Request stays null until Update starts it.
    /// </summary>
    private sealed class DownloadTask
    {
        public int SerialId;
        public string DownloadPath;
        public string DownloadUri;
        public object UserData;
        public UnityWebRequest Request;
    }

    private const int MaxWorkingCount = 3;
    /// <summary>
    /// Seconds given to each request through UnityWebRequest.timeout.
    /// </summary>
    private const int Timeout = 30;

    private readonly LinkedList<DownloadTask> m_WaitingTasks;
    private readonly List<DownloadTask> m_WorkingTasks;
    /// <summary>
    /// Next serial id: the first task added gets 0 and each later one the next number.
    /// </summary>
    private int m_Serial;
    private NetworkReachability m_InternetReachability;
    private EventHandler<ZDownloadEventArgs> m_DownloadSuccessEventHandler;
    private EventHandler<ZDownloadEventArgs> m_DownloadFailureEventHandler;

    public ZDownloadManager()
    {
        m_WaitingTasks = new LinkedList<DownloadTask>();
        m_WorkingTasks = new List<DownloadTask>();
        m_Serial = 0;
        m_InternetReachability = Application.internetReachability;
    }

    public event EventHandler<ZDownloadEventArgs> DownloadSuccess
    {
        add { m_DownloadSuccessEventHandler += value; }
        remove { m_DownloadSuccessEventHandler -= value; }
    }

    public event EventHandler<ZDownloadEventArgs> DownloadFailure
    {
        add { m_DownloadFailureEventHandler += value; }
        remove { m_DownloadFailureEventHandler -= value; }
    }

    public NetworkReachability InternetReachability
    {
        get { return m_InternetReachability; }
        set { m_InternetReachability = value; }
    }

    /// <summary>
    /// Both strings must be non-empty or an exception is thrown before anything is queued; the task
    /// only waits here and starts on a later Update.
    /// </summary>
    public void AddDownload(string downloadPath, string downloadUri, object userData)
    {
        if (string.IsNullOrEmpty(downloadPath))
        {
            throw new Exception("Download path is invalid.");
        }

        if (string.IsNullOrEmpty(downloadUri))
        {
            throw new Exception("Download uri is invalid.");
        }

        DownloadTask task = new DownloadTask();
        task.SerialId = m_Serial++;
        task.DownloadPath = downloadPath;
        task.DownloadUri = downloadUri;
        task.UserData = userData;
        m_WaitingTasks.AddLast(task);
    }

    public void Update(float elapseSeconds, float realElapseSeconds)
    {
        // Walks backward so RemoveAt does not shift entries that are still to be visited.
        for (int i = m_WorkingTasks.Count - 1; i >= 0; i--)
        {
            DownloadTask task = m_WorkingTasks[i];
            if (!task.Request.isDone)
            {
                continue;
            }

            m_WorkingTasks.RemoveAt(i);
            OnDownloadDone(task);
        }

        // Finished requests above are handled even while offline; only starting new ones stops
        // here.
        if (m_InternetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        // Fills free slots from the front of the queue: with one running and five waiting, two
        // start and three keep waiting.
        while (m_WorkingTasks.Count < MaxWorkingCount && m_WaitingTasks.Count > 0)
        {
            DownloadTask task = m_WaitingTasks.First.Value;
            m_WaitingTasks.RemoveFirst();
            Debug.Log("ZDownloadManager download url:" + task.DownloadUri);
            task.Request = UnityWebRequest.Get(task.DownloadUri);
            task.Request.timeout = Timeout;
            task.Request.Send();
            m_WorkingTasks.Add(task);
        }
    }

    /// <summary>
    /// Running requests are disposed without raising either event, and waiting tasks are dropped
    /// unreported.
    /// </summary>
    public void Shutdown()
    {
        foreach (DownloadTask task in m_WorkingTasks)
        {
            task.Request.Dispose();
        }

        m_WorkingTasks.Clear();
        m_WaitingTasks.Clear();
    }

    /// <summary>
    /// The body is written to the download path only on success; a failure reports the request's
    /// error.
    /// </summary>
    private void OnDownloadDone(DownloadTask task)
    {
        UnityWebRequest request = task.Request;
        string errorMessage = null;
        byte[] data = null;
        // A network or HTTP error skips saving; otherwise a failed write also turns the download
        // into a failure, with the exception's message.
        if (request.isNetworkError || request.isHttpError)
        {
            errorMessage = request.error;
        }
        else
        {
            data = request.downloadHandler.data;
            try
            {
                ZFileUtil.SaveFile(task.DownloadPath, data);
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }
        }

        // The request is disposed before any handler runs, so handlers get only the event
        // arguments.
        request.Dispose();
        if (errorMessage != null)
        {
            Debug.Log("ZDownloadManager download failure url:" + task.DownloadUri + " error:" + errorMessage);
            if (m_DownloadFailureEventHandler != null)
            {
                m_DownloadFailureEventHandler(this, new ZDownloadEventArgs(task.SerialId, task.DownloadPath, task.DownloadUri, errorMessage, task.UserData));
            }
            return;
        }

        if (m_DownloadSuccessEventHandler != null)
        {
            // Success reports the byte count of the saved body and a progress of 1.
            m_DownloadSuccessEventHandler(this, new ZDownloadEventArgs(task.SerialId, task.DownloadPath, task.DownloadUri, data.Length, 1f, task.UserData));
        }
    }
}
