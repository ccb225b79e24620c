/*
 * Describes one asset load request. The asset name and type, bundle info, child name, dependency
 * names, priority and caller data are fixed at construction, while Done and Duration change during
 * the load. Each task takes a serial id from a counter shared by every instance. Each callback
 * receives the loading agent. The base success and failure handlers set Done, so an override that
 * skips the base call leaves Done false.
 */
using System;

/// <summary>
/// 加载资源任务基类。Done is set by the success and failure handlers, so each task reports once.
/// </summary>
public abstract class ZLoadResourceTaskBase : ITask
{
    private static int s_Serial = 0;

    private readonly int m_SerialId;
    private readonly int m_Priority;
    private readonly string m_AssetName;
    private readonly Type m_AssetType;
    private readonly ZAssetBundleInfo m_ResourceInfo;
    private readonly string m_ResourceChildName;
    private readonly string[] m_DependencyAssetNames;
    private readonly object m_UserData;
    private bool m_Done;
    private float m_Duration;

    public ZLoadResourceTaskBase(string assetName, Type assetType, int priority, ZAssetBundleInfo resourceInfo, string resourceChildName, string[] dependencyAssetNames, object userData)
    {
        // Post-increment, so the first task gets id 0, the second 1, and so on.
        m_SerialId = s_Serial++;
        m_Priority = priority;
        m_AssetName = assetName;
        m_AssetType = assetType;
        m_ResourceInfo = resourceInfo;
        m_ResourceChildName = resourceChildName;
        m_DependencyAssetNames = dependencyAssetNames;
        m_UserData = userData;
        m_Done = false;
        m_Duration = 0f;
    }

    public int SerialId
    {
        get { return m_SerialId; }
    }

    public int Priority
    {
        get { return m_Priority; }
    }

    public bool Done
    {
        get { return m_Done; }
        set { m_Done = value; }
    }

    public string AssetName
    {
        get { return m_AssetName; }
    }

    public Type AssetType
    {
        get { return m_AssetType; }
    }

    public ZAssetBundleInfo ResourceInfo
    {
        get { return m_ResourceInfo; }
    }

    public string ResourceChildName
    {
        get { return m_ResourceChildName; }
    }

    public string[] DependencyAssetNames
    {
        get { return m_DependencyAssetNames; }
    }

    public object UserData
    {
        get { return m_UserData; }
    }

    /// <summary>
    /// Real seconds since the task started, summed by the agent's Update.
    /// </summary>
    public float Duration
    {
        get { return m_Duration; }
        set { m_Duration = value; }
    }

    /// <summary>
    /// False here; a subclass overrides it to mark a scene load.
    /// </summary>
    public virtual bool IsScene
    {
        get { return false; }
    }

    public virtual void OnLoadAssetSuccess(ZLoadResourceAgent agent, object asset, float duration)
    {
        m_Done = true;
    }

    public virtual void OnLoadAssetFailure(ZLoadResourceAgent agent, ZLoadResourceStatus status, string errorMessage)
    {
        m_Done = true;
    }

    /// <summary>
    /// Empty by default, so progress reports are dropped unless a subclass overrides it.
    /// </summary>
    public virtual void OnLoadAssetUpdate(ZLoadResourceAgent agent, ZLoadResourceProgress type, float progress)
    {
    }
}
