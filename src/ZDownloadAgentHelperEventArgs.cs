/*
 * Event payload for download helper events. Each constructor fills only its own subset of
 * properties and leaves the rest at their defaults.
 */
using System;
using UnityEngine.Networking;

public class ZDownloadAgentHelperEventArgs : EventArgs
{
    /// <summary>
    /// Stores the reference as given, so GetBytes returns the same array the caller passed in.
    /// </summary>
    private readonly byte[] m_Bytes;

    public ZDownloadAgentHelperEventArgs(int length, byte[] bytes, float progress)
    {
        Length = length;
        m_Bytes = bytes;
        DownloadProgress = progress;
    }

    public ZDownloadAgentHelperEventArgs(float progress, UnityWebRequest request)
    {
        DownloadProgress = progress;
        DownloadRequest = request;
    }

    public ZDownloadAgentHelperEventArgs(float progress)
    {
        DownloadProgress = progress;
    }

    /// <summary>
    /// Error arguments carry no data, so DownloadProgress and Length read 0 and DownloadRequest
    /// reads null.
    /// </summary>
    public ZDownloadAgentHelperEventArgs(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }

    public int Length { get; private set; }

    public byte[] GetBytes()
    {
        return m_Bytes;
    }

    public string ErrorMessage { get; private set; }

    public float DownloadProgress { get; private set; }

    public UnityWebRequest DownloadRequest { get; private set; }
}
