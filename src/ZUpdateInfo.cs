/*
 * Describes one asset bundle download job: the bundle name, byte length and Hash128 are fixed at
 * creation, while the download URI, retry count, priority and optional retry time can change as
 * the job waits.
 */
using System;
using UnityEngine;

public class ZUpdateInfo : IComparable<ZUpdateInfo>
{
    private readonly ZAssetBundleName m_AssetBundleName;
    private readonly long m_Length;
    private readonly Hash128 m_Has128;
    private string m_DownloadUri;
    private int m_RetryCount;
    private int m_Priority;
    /// <summary>
    /// Null until a retry time is set; the constructor starts every job without one.
    /// </summary>
    private DateTime? m_RetryTime;
    public ZUpdateInfo(ZAssetBundleName resourceName, long length, Hash128 hash128, int retryCount, int priority)
    {
        m_AssetBundleName = resourceName;
        m_Length = length;
        m_Has128 = hash128;
        m_RetryCount = retryCount;
        m_Priority = priority;
        m_RetryTime = null;
    }

    public ZAssetBundleName AssetBundleName
    {
        get
        {
            return m_AssetBundleName;
        }
    }

    public long Length
    {
        get
        {
            return m_Length;
        }
    }

    public Hash128 ResourceHash128
    {
        get
        {
            return m_Has128;
        }
    }

    public string DownloadUri
    {
        get
        {
            return m_DownloadUri;
        }
        set
        {
            m_DownloadUri = value;
        }
    }

    public int RetryCount
    {
        get
        {
            return m_RetryCount;
        }
        set
        {
            m_RetryCount = value;
        }
    }

    public int Priority
    {
        get
        {
            return m_Priority;
        }
        set
        {
            m_Priority = value;
            // Changing the priority also clears any scheduled retry time.
            RetryTime = null;
        }
    }

    public int CompareTo(ZUpdateInfo other)
    {
        // Jobs sort by ascending priority, so under List.Sort priority 1 comes before 5; a null
        // other sorts first.
        if (other == null)
        {
            return 1;
        }

        return m_Priority.CompareTo(other.Priority);
    }

    public DateTime? RetryTime
    {
        get
        {
            return m_RetryTime;
        }
        set
        {
            m_RetryTime = value;
        }
    }
}
