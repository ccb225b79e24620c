/*
 * Holds one resource download request. The URI, the expected Hash128, the priority and the
 * caller's data are fixed when the task is built. Done, Status and Progress stay writable for
 * whoever runs the task. A static counter gives each task a serial id, so a task built earlier
 * carries a smaller id.
 */
using UnityEngine;

/// <summary>
/// 资源更新任务，由ZUpdateAgent执行。
/// </summary>
public sealed class ZUpdateTask : ITask
{
    private static int s_Serial = 0;

    private readonly int m_SerialId;
    private readonly int m_Priority;
    private readonly string m_DownloadUri;
    private readonly Hash128 m_ResourceHash128;
    private readonly object m_UserData;
    private bool m_Done;
    private ZTaskStatus m_Status;
    private float m_Progress;

    public ZUpdateTask(string downloadUri, Hash128 hash128, int priority, object userData)
    {
        // The post-increment gives the first task 0, the next 1, and so on.
        m_SerialId = s_Serial++;
        m_Priority = priority;
        m_DownloadUri = downloadUri;
        m_ResourceHash128 = hash128;
        m_UserData = userData;
        m_Done = false;
        m_Status = ZTaskStatus.Todo;
        m_Progress = 0f;
    }

    public int SerialId
    {
        get { return m_SerialId; }
    }

    public int Priority
    {
        get { return m_Priority; }
    }

    public bool Done
    {
        get { return m_Done; }
        set { m_Done = value; }
    }

    public ZTaskStatus Status
    {
        get { return m_Status; }
        set { m_Status = value; }
    }

    public float Progress
    {
        get { return m_Progress; }
        set { m_Progress = value; }
    }

    public string DownloadUri
    {
        get { return m_DownloadUri; }
    }

    public Hash128 ResourceHash128
    {
        get { return m_ResourceHash128; }
    }

    public object UserData
    {
        get { return m_UserData; }
    }
}
