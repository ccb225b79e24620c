/*
 * Drives the shared ZDownloadManager from Unity's frame loop: it is fetched once on Awake,
 * advanced every frame with scaled and unscaled time, and shut down when this object is destroyed.
 */
using UnityEngine;

/// <summary>
/// 下载组件，每帧驱动ZDownloadManager。
/// </summary>
public class ZDownloadComponent : MonoBehaviour
{
    private ZDownloadManager m_DownloadManager = null;

    private void Awake()
    {
        m_DownloadManager = SingletonNew<ZDownloadManager>.Instance;
    }

    private void Update()
    {
        if (m_DownloadManager != null)
        {
            m_DownloadManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    private void OnDestroy()
    {
        if (m_DownloadManager != null)
        {
            m_DownloadManager.Shutdown();
        }
    }
}
