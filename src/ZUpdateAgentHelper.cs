/*
 * Downloads one asset bundle per request through UnityWebRequest and reports progress, failure or
 * completion through three event handlers. Download checks that all three handlers are subscribed,
 * the URI is non-empty and the hash is valid, then starts a coroutine that waits for Caching.ready
 * before sending the request. Update, run by Unity each frame, polls the shared request field: it
 * raises the update event as the byte count grows, then the error or complete event once the
 * request is done. Reset and Dispose release the request and stop the polling.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.Networking;


public class ZUpdateAgentHelper : ZDownloadAgentHelperBase, IDisposable
{
    private UnityWebRequest m_UnityWebRequest = null;
    private int m_LastDownloadedSize = 0;
    private bool m_Disposed = false;

    /// <summary>
    /// Backing delegates for the three events; Update invokes them without null checks, which is
    /// why Download demands all three first.
    /// </summary>
    private EventHandler<ZDownloadAgentHelperEventArgs> m_DownloadAgentHelperUpdateEventHandler = null;
    private EventHandler<ZDownloadAgentHelperEventArgs> m_DownloadAgentHelperCompleteEventHandler = null;
    private EventHandler<ZDownloadAgentHelperEventArgs> m_DownloadAgentHelperErrorEventHandler = null;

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

    
    public override void Download(string downloadUri, Hash128 hash)
    {
        // All three handlers must be subscribed before a download starts, because Update calls
        // each one directly and a missing handler would throw there.
        if (null == m_DownloadAgentHelperUpdateEventHandler || null == m_DownloadAgentHelperCompleteEventHandler ||
            null == m_DownloadAgentHelperErrorEventHandler)
        {
            throw new Exception("Download agent helper handler is invalid.");
        }

        if (String.IsNullOrEmpty(downloadUri))
        {
            throw new Exception("Download agent helper downloadUri is null.");
        }

        if (false == hash.isValid)
        {
            throw new Exception("Download agent helper hash is invalid.");
        }

        StartCoroutine(StartDownload(downloadUri, hash));
    }

    private IEnumerator StartDownload(string downloadUri, Hash128 hash)
    {
        // The request is created only after Caching.ready, since the bundle request goes through
        // Unity's cache using the hash.
        while (false == Caching.ready)
        {
            yield return null;
        }

        // A CRC of 0 makes Unity skip the CRC check, so the hash alone decides whether a cached
        // copy is reused.
        m_UnityWebRequest = UnityWebRequest.GetAssetBundle(downloadUri, hash, 0);

        // UnityWebRequest.timeout is in seconds, so 1800 lets one download run for up to thirty
        // minutes.
        m_UnityWebRequest.timeout = 1800;
        m_UnityWebRequest.chunkedTransfer = false;

        // The returned operation is not kept; progress and the result are read from
        // m_UnityWebRequest in Update.
        m_UnityWebRequest.Send();
    }
    
    
    /// <summary>
    /// Disposing and nulling the request stops Update from polling it, and zeroing the byte count
    /// lets the next download report progress from its first byte.
    /// </summary>
    public override void Reset()
    {
        if (null != m_UnityWebRequest)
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
    /// m_Disposed makes repeat calls do nothing; the request is released only on the explicit path.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (m_Disposed)
        {
            return;
        }

        if (disposing)
        {
            if (null != m_UnityWebRequest)
            {
                m_UnityWebRequest.Dispose();
                m_UnityWebRequest = null;
            }
        }

        m_Disposed = true;
    }

    private void Update()
    {
        // With no request in flight, which holds before Download and after Reset or Dispose, there
        // is nothing to poll.
        if (null == m_UnityWebRequest)
        {
            return;
        }

        if (!m_UnityWebRequest.isDone)
        {
            int downloadedBytes = (int)m_UnityWebRequest.downloadedBytes;
            // The update event fires only when more bytes arrived than last seen; for example 0 to
            // 4096 raises it, while a frame still at 4096 raises nothing.
            if (m_LastDownloadedSize < downloadedBytes)
            {
                m_LastDownloadedSize = downloadedBytes;
                m_DownloadAgentHelperUpdateEventHandler(this, new ZDownloadAgentHelperEventArgs(m_UnityWebRequest.downloadProgress));
            }

            return;
        }
        
        // Network, HTTP and any other reported error all go through the error event, which repeats
        // on every Update until Reset clears the request.
        if (m_UnityWebRequest.isNetworkError || m_UnityWebRequest.isHttpError || !string.IsNullOrEmpty(m_UnityWebRequest.error))
        {
            m_DownloadAgentHelperErrorEventHandler(this, new ZDownloadAgentHelperEventArgs(m_UnityWebRequest.error));
            return;
        }

        // The request can report done before its download handler has finished, so completion
        // waits for both.
        if (false == m_UnityWebRequest.downloadHandler.isDone)
        {
            return;
        }

        // The complete event carries the request itself; it is raised on each frame until Reset,
        // which also disposes that request.
        m_DownloadAgentHelperCompleteEventHandler(this, new ZDownloadAgentHelperEventArgs(m_UnityWebRequest.downloadProgress, m_UnityWebRequest));
    }
}
