/*
 * Describes one bundle download for the task pool and, once finished, serves as the loader
 * registered for that bundle. The agent writes Status, Process, AssetBundle and Done as the
 * download moves on. The loader queries IsReady, IsLoading and IsError only read Status. Serial
 * ids come from a static counter shared by all tasks.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public sealed class ZAssetBundleTask : ITask, IAssetLoader
{
    /// <summary>
    /// Counter shared by all tasks; the first task created gets 0.
    /// </summary>
    private static int s_Serial = 0;

    private readonly int m_SerialId;
    private readonly int m_Priority;
    /// <summary>
    /// Set by the agent once it has reported completion or error to its listeners.
    /// </summary>
    private bool m_Done;
    private ZTaskStatus m_Status;
    private readonly string m_DownloadPath;
    private readonly string m_DownloadUri;
    private Hash128 m_Hash;
    private string m_Name;
    private object m_UserData;
    /// <summary>
    /// Listener the agent adds to its own list while this task is bound, and removes again in
    /// Reset.
    /// </summary>
    public Action<ZAssetBundleTask, string> onTaskChange;

    /// <summary>
    /// 初始化资源下载任务的新实例。
    /// </summary>
    /// <param name="name">资源包名称。</param>
    /// <param name="downloadUri">下载地址。</param>
    /// <param name="priority">下载任务的优先级。</param>
    /// <param name="hash">资源包哈希。</param>
    /// <param name="userData">用户自定义数据。</param>
    public ZAssetBundleTask(string name, string downloadUri, int priority, Hash128 hash, object userData = null)
    {
        // Post-increment: the task takes the current value and the counter moves on, giving 0, 1,
        // 2 to the first three tasks.
        m_SerialId = s_Serial++;
        m_Priority = priority;
        m_Done = false;
        m_Status = ZTaskStatus.Todo;
        m_DownloadUri = downloadUri;
        m_Hash = hash;
        m_Name = name;
        m_UserData = userData;
    }

    /// <summary>
    /// 获取下载任务的序列编号。
    /// </summary>
    public int SerialId
    {
        get
        {
            return m_SerialId;
        }
    }

    /// <summary>
    /// 获取下载任务的优先级。
    /// </summary>
    public int Priority
    {
        get
        {
            return m_Priority;
        }
    }

    /// <summary>
    /// 获取或设置下载任务是否完成。
    /// </summary>
    public bool Done
    {
        get
        {
            return m_Done;
        }
        set
        {
            m_Done = value;
        }
    }

    /// <summary>
    /// 获取下载任务的状态。
    /// </summary>
    public ZTaskStatus Status
    {
        get
        {
            return m_Status;
        }
        set
        {
            m_Status = value;
        }
    }

    /// <summary>
    /// 获取下载地址。
    /// </summary>
    public string DownloadUri
    {
        get
        {
            return m_DownloadUri;
        }
    }

    /// <summary>
    /// 获取资源包哈希。
    /// </summary>
    public Hash128 Hash
    {
        get
        {
            return m_Hash;
        }
    }

    /// <summary>
    /// 获取用户自定义数据。
    /// </summary>
    public object UserData
    {
        get
        {
            return m_UserData;
        }
    }

    /// <summary>
    /// There is nothing to load here because the agent delivers the bundle, so this only waits one
    /// frame.
    /// </summary>
    public IEnumerator Load()
    {
        yield return null;
    }

    public bool LoadSync()
    {
        return false;
    }

    /// <summary>
    /// Unloads only a bundle that is present while Status is Done, then drops the reference.
    /// </summary>
    public void Unload(bool unloadAllLoadedObjects = false)
    {
        if (AssetBundle != null && IsReady())
        {
            AssetBundle.Unload(unloadAllLoadedObjects);
            AssetBundle = null;
        }
    }

    public bool IsReady()
    {
        return Status == ZTaskStatus.Done;
    }

    public bool IsError()
    {
        return Status == ZTaskStatus.Error;
    }

    public bool IsLoading()
    {
        return Status == ZTaskStatus.Doing;
    }

    /// <summary>
    /// Always false, since the task itself is the download.
    /// </summary>
    public bool NeedDownload()
    {
        return false;
    }

    #region IAssetLoader interface

    public float Process { get; set; }

    public string Name
    {
        get
        {
            return m_Name;
        }
    }

    public AssetBundle AssetBundle { get; set; }
    #endregion
}
