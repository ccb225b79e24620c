/*
 * Bundles the success, failure and progress callbacks that a load task reports to; only the
 * success callback is required, and the set cannot change after construction.
 */
using System;

/// <summary>
/// 加载资源回调函数集。
/// </summary>
public sealed class ZLoadAssetCallbacks
{
    private readonly LoadAssetSuccessCallback m_LoadAssetSuccessCallback;
    private readonly LoadAssetFailureCallback m_LoadAssetFailureCallback;
    private readonly LoadAssetUpdateCallback m_LoadAssetUpdateCallback;

    /// <summary>
    /// Leaves the progress callback null, so no progress is reported.
    /// </summary>
    public ZLoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback)
        : this(loadAssetSuccessCallback, loadAssetFailureCallback, null)
    {
    }

    public ZLoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback, LoadAssetUpdateCallback loadAssetUpdateCallback)
    {
        // Only success is checked; failure and update may be null, and the tasks that invoke them
        // test for null before each call.
        if (loadAssetSuccessCallback == null)
        {
            throw new Exception("Load asset success callback is invalid.");
        }

        m_LoadAssetSuccessCallback = loadAssetSuccessCallback;
        m_LoadAssetFailureCallback = loadAssetFailureCallback;
        m_LoadAssetUpdateCallback = loadAssetUpdateCallback;
    }

    public LoadAssetSuccessCallback LoadAssetSuccessCallback
    {
        get { return m_LoadAssetSuccessCallback; }
    }

    public LoadAssetFailureCallback LoadAssetFailureCallback
    {
        get { return m_LoadAssetFailureCallback; }
    }

    public LoadAssetUpdateCallback LoadAssetUpdateCallback
    {
        get { return m_LoadAssetUpdateCallback; }
    }
}
