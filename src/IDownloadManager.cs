/*
 * The contract for queuing a download from a URI to a local path, with the outcome reported
 * through the success and failure events.
 */
using System;

/// <summary>
/// 下载管理器接口。
/// </summary>
public interface IDownloadManager
{
    event EventHandler<ZDownloadEventArgs> DownloadSuccess;

    event EventHandler<ZDownloadEventArgs> DownloadFailure;

    void AddDownload(string downloadPath, string downloadUri, object userData);
}
