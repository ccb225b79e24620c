/*
 * The contract for a helper that fetches a URI, either whole, from a byte offset, over a byte
 * range, or as a hash-identified bundle. It reports progress, completion and errors through its
 * three events.
 */
using System;
using UnityEngine;

/// <summary>
/// 下载代理辅助器接口。
/// </summary>
public interface IDownloadAgentHelper
{
    event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperUpdate;

    event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperComplete;

    event EventHandler<ZDownloadAgentHelperEventArgs> DownloadAgentHelperError;

    void Download(string downloadUri, object userData);

    void Download(string downloadUri, int fromPosition, object userData);

    void Download(string downloadUri, int fromPosition, int toPosition, object userData);

    void Download(string downloadUri, Hash128 hash, string bundleName);

    void Download(string downloadUri, Hash128 hash);

    /// <summary>
    /// Clears the helper's state between downloads.
    /// </summary>
    void Reset();
}
