/// <summary>
/// 加载资源包任务。The callbacks get the bundle name as the asset name and the loaded bundle as
/// the asset.
/// </summary>
public sealed class ZLoadBundleTask : ITask
{
    /// <summary>
    /// Counts every task created in the process: the first gets serial id 0 and each later one the
    /// next number.
    /// </summary>
    private static int s_Serial = 0;

    private readonly int m_SerialId;
    private readonly int m_Priority;
    private readonly ZAssetBundleInfo m_ResourceInfo;
    private readonly ZLoadAssetCallbacks m_LoadAssetCallbacks;
    private readonly object m_UserData;
    /// <summary>
    /// Set by both success and failure, never by progress.
    /// </summary>
    private bool m_Done;
    /// <summary>
    /// Starts at 0 and grows as the agent's Update adds elapsed time; the agent passes it back as
    /// the duration of a success.
    /// </summary>
    private float m_Duration;

    public ZLoadBundleTask(ZAssetBundleInfo resourceInfo, int priority, ZLoadAssetCallbacks loadAssetCallbacks, object userData)
    {
        m_SerialId = s_Serial++;
        m_Priority = priority;
        m_ResourceInfo = resourceInfo;
        m_LoadAssetCallbacks = loadAssetCallbacks;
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

    public ZAssetBundleInfo ResourceInfo
    {
        get { return m_ResourceInfo; }
    }

    public object UserData
    {
        get { return m_UserData; }
    }

    public float Duration
    {
        get { return m_Duration; }
        set { m_Duration = value; }
    }

    /// <summary>
    /// The callback receives the bundle's short Name, not its FullName, as the asset name.
    /// </summary>
    public void OnLoadBundleSuccess(ZLoadBundleAgent agent, object bundle, float duration)
    {
        m_Done = true;
        if (m_LoadAssetCallbacks.LoadAssetSuccessCallback != null)
        {
            m_LoadAssetCallbacks.LoadAssetSuccessCallback(m_ResourceInfo.AssetBundleName.Name, bundle, duration, m_UserData);
        }
    }

    /// <summary>
    /// Failure also counts as done, and reports the status and message from the agent unchanged.
    /// </summary>
    public void OnLoadBundleFailure(ZLoadBundleAgent agent, ZLoadResourceStatus status, string errorMessage)
    {
        m_Done = true;
        if (m_LoadAssetCallbacks.LoadAssetFailureCallback != null)
        {
            m_LoadAssetCallbacks.LoadAssetFailureCallback(m_ResourceInfo.AssetBundleName.Name, status, errorMessage, m_UserData);
        }
    }

    /// <summary>
    /// The progress type is dropped; only the value reaches the callback, and Done stays false.
    /// </summary>
    public void OnLoadBundleUpdate(ZLoadBundleAgent agent, ZLoadResourceProgress type, float progress)
    {
        if (m_LoadAssetCallbacks.LoadAssetUpdateCallback != null)
        {
            m_LoadAssetCallbacks.LoadAssetUpdateCallback(m_ResourceInfo.AssetBundleName.Name, progress, m_UserData);
        }
    }
}
