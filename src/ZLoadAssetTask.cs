/*
 * Adapts a resource load task to ZLoadAssetCallbacks: each result from the agent is first handled
 * by the base task, then passed on with the task's asset name and user data.
 */
using System;

/// <summary>
/// 加载资源任务，结果交给ZLoadAssetCallbacks。
/// </summary>
public sealed class ZLoadAssetTask : ZLoadResourceTaskBase
{
    private readonly ZLoadAssetCallbacks m_LoadAssetCallbacks;

    public ZLoadAssetTask(string assetName, Type assetType, int priority, ZAssetBundleInfo resourceInfo, string resourceChildName, string[] dependencyAssetNames, ZLoadAssetCallbacks loadAssetCallbacks, object userData)
        : base(assetName, assetType, priority, resourceInfo, resourceChildName, dependencyAssetNames, userData)
    {
        m_LoadAssetCallbacks = loadAssetCallbacks;
    }

    /// <summary>
    /// The asset and duration come from the agent unchanged.
    /// </summary>
    public override void OnLoadAssetSuccess(ZLoadResourceAgent agent, object asset, float duration)
    {
        base.OnLoadAssetSuccess(agent, asset, duration);
        if (m_LoadAssetCallbacks.LoadAssetSuccessCallback != null)
        {
            m_LoadAssetCallbacks.LoadAssetSuccessCallback(AssetName, asset, duration, UserData);
        }
    }

    /// <summary>
    /// The failure status and message are forwarded unchanged.
    /// </summary>
    public override void OnLoadAssetFailure(ZLoadResourceAgent agent, ZLoadResourceStatus status, string errorMessage)
    {
        base.OnLoadAssetFailure(agent, status, errorMessage);
        if (m_LoadAssetCallbacks.LoadAssetFailureCallback != null)
        {
            m_LoadAssetCallbacks.LoadAssetFailureCallback(AssetName, status, errorMessage, UserData);
        }
    }

    /// <summary>
    /// The progress type is dropped here; the callback receives only the progress value.
    /// </summary>
    public override void OnLoadAssetUpdate(ZLoadResourceAgent agent, ZLoadResourceProgress type, float progress)
    {
        base.OnLoadAssetUpdate(agent, type, progress);
        if (m_LoadAssetCallbacks.LoadAssetUpdateCallback != null)
        {
            m_LoadAssetCallbacks.LoadAssetUpdateCallback(AssetName, progress, UserData);
        }
    }
}
