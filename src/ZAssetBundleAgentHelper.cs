/*
 * Runs one asset bundle web request at a time as a component and reports it through three events:
 * progress while bytes arrive, completion with the finished request, and error with its message.
 * Download starts the request with the bundle's hash, first clearing cached versions of that
 * bundle name when the URI and hash are not yet cached. Update polls the request and raises at
 * most one event per call. Reset disposes the request so the helper can take the next download.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class ZAssetBundleAgentHelper : ZDownloadAgentHelperBase, IDisposable
{
    private UnityWebRequest m_UnityWebRequest;
    private int m_LastDownloadedSize;
    private bool m_Disposed;
    /// <summary>
    /// Backing delegates for the three events. Download refuses to start unless all three have a
    /// subscriber, because Update invokes them directly.
    /// </summary>
    private EventHandler<ZDownloadAgentHelperEventArgs> m_DownloadAgentHelperUpdateEventHandler;
    private EventHandler<ZDownloadAgentHelperEventArgs> m_DownloadAgentHelperCompleteEventHandler;
    private EventHandler<ZDownloadAgentHelperEventArgs> m_DownloadAgentHelperErrorEventHandler;

    public override event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperUpdate
    {
        add
        {
            m_DownloadAgentHelperUpdateEventHandler += value;
        }
        remove
        {
            m_DownloadAgentHelperUpdateEventHandler -= value;
        }
    }

    public override event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperComplete
    {
        add
        {
            m_DownloadAgentHelperCompleteEventHandler += value;
        }
        remove
        {
            m_DownloadAgentHelperCompleteEventHandler -= value;
        }
    }

    public override event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperError
    {
        add
        {
            m_DownloadAgentHelperErrorEventHandler += value;
        }
        remove
        {
            m_DownloadAgentHelperErrorEventHandler -= value;
        }
    }

    public override void Download(string downloadUri, Hash128 hash, string bundleName)
    {
        if (m_DownloadAgentHelperUpdateEventHandler == null || m_DownloadAgentHelperCompleteEventHandler == null || m_DownloadAgentHelperErrorEventHandler == null)
        {
            throw new Exception("Download agent helper handler is invalid.");
        }

        // When this URI and hash pair is not cached, every cached version under the bundle name is
        // removed before downloading, so older copies of that bundle do not stay in the cache.
        if (!Caching.IsVersionCached(downloadUri, hash))
        {
            Caching.ClearAllCachedVersions(bundleName);
        }

        // The hash lets Unity's cache serve or store the bundle; a CRC of 0 means no CRC check.
        m_UnityWebRequest = UnityWebRequest.GetAssetBundle(downloadUri, hash, 0);
        // Timeout is in seconds: 3 * 60 = 180, so a request still running after three minutes
        // fails and is reported as an error.
        m_UnityWebRequest.timeout = 3 * 60;
        m_UnityWebRequest.chunkedTransfer = false;
        m_UnityWebRequest.Send();
    }

    /// <summary>
    /// Dropping the request makes Update return early, so no more events fire. m_LastDownloadedSize
    /// goes back to 0 so the next download reports progress from its first bytes.
    /// </summary>
    public override void Reset()
    {
        if (m_UnityWebRequest != null)
        {
            m_UnityWebRequest.Dispose();
            m_UnityWebRequest = null;
        }

        m_LastDownloadedSize = 0;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// When called from Dispose(), disposing is true and the request is released; the flag makes
    /// later calls return at once.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (m_Disposed)
        {
            return;
        }

        if (disposing)
        {
            if (m_UnityWebRequest != null)
            {
                m_UnityWebRequest.Dispose();
                m_UnityWebRequest = null;
            }
        }

        m_Disposed = true;
    }

    private void Update()
    {
        if (m_UnityWebRequest == null)
        {
            return;
        }

        // While the request runs, an update is raised only when the byte count grew since the last
        // report. For example, readings of 1000 and then 1000 bytes raise one event, not two.
        if (!m_UnityWebRequest.isDone)
        {
            if (m_LastDownloadedSize < (int)m_UnityWebRequest.downloadedBytes)
            {
                m_LastDownloadedSize = (int)m_UnityWebRequest.downloadedBytes;
                m_DownloadAgentHelperUpdateEventHandler(this, new ZDownloadAgentHelperEventArgs(
                    m_UnityWebRequest.downloadProgress));
            }

            return;
        }

        // A finished request counts as failed on a network error, an HTTP error or any non-empty
        // error text. Otherwise, completion is raised only once the download handler also reports
        // done.
        if (m_UnityWebRequest.isNetworkError || m_UnityWebRequest.isHttpError || !string.IsNullOrEmpty(m_UnityWebRequest.error))
        {
            m_DownloadAgentHelperErrorEventHandler(this, new ZDownloadAgentHelperEventArgs(
                m_UnityWebRequest.error
            ));
        }
        else if (m_UnityWebRequest.downloadHandler.isDone)
        {
            // The request travels with the event so the agent can take the AssetBundle out of it.
            m_DownloadAgentHelperCompleteEventHandler(this, new ZDownloadAgentHelperEventArgs(
                m_UnityWebRequest.downloadProgress, m_UnityWebRequest));
        }
    }
}
