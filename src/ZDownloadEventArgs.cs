/*
 * Immutable payload for download task events. It ties a task's serial id, target path and URI
 * either to progress data or to an error message, depending on the constructor used.
 */
using System;
using UnityEngine.Networking;

/// <summary>
///     下载更新事件。
/// </summary>
public class ZDownloadEventArgs : EventArgs
{
    /// <summary>
    /// Progress form: ErrorMessage stays null. CurrentLength and DownloadProgress are passed
    /// through unchanged.
    /// </summary>
    public ZDownloadEventArgs(int serialId, string downloadPath, string downloadUri, int currentLength,
        float progress, object userData)
    {
        SerialId = serialId;
        DownloadPath = downloadPath;
        DownloadUri = downloadUri;
        CurrentLength = currentLength;
        UserData = userData;
        DownloadProgress = progress;
    }

    /// <summary>
    /// Error form: CurrentLength and DownloadProgress stay at 0, so they say nothing about how far
    /// the download got before failing.
    /// </summary>
    public ZDownloadEventArgs(int serialId, string downloadPath, string downloadUri, string errorMessage,
        object userData)
    {
        SerialId = serialId;
        DownloadPath = downloadPath;
        DownloadUri = downloadUri;
        ErrorMessage = errorMessage;
        UserData = userData;
    }

    /// <summary>
    ///     获取下载任务的序列编号。
    /// </summary>
    public int SerialId { get; }

    /// <summary>
    ///     获取下载后存放的路径。
    /// </summary>
    public string DownloadPath { get; }

    /// <summary>
    ///     获取下载地址。
    /// </summary>
    public string DownloadUri { get; }

    /// <summary>
    ///     获取当前已下载总大小。
    /// </summary>
    public int CurrentLength { get; }

    /// <summary>
    ///     Download progress
    /// </summary>
    public float DownloadProgress { get; }

    /// <summary>
    ///     获取用户自定义数据。
    /// </summary>
    public object UserData { get; }

    /// <summary>
    ///     具体错误信息。
    /// </summary>
    public string ErrorMessage { get; }
}
