/*
 * A MonoBehaviour that connects the ZResourceManagerEx singleton to Unity in Awake and then drives
 * it every frame. Awake gives the manager its read-only and read-write paths, the download
 * manager, the resource helper and the update URI. It then creates child GameObjects for the
 * configured numbers of load, updater and bundle agent helpers, plus one sync load helper, and
 * registers each with the manager. Update forwards frame times, low-memory events trigger an asset
 * unload, and OnDestroy unsubscribes and shuts the manager down.
 */
using UnityEngine;

/// <summary>
/// 资源组件。
/// </summary>
public class ZResourceComponent : MonoBehaviour
{
    /// <summary>
    /// These counts can be edited in the inspector; a value of 0 or less creates no helpers of that
    /// kind, because the loops in Awake do not run.
    /// </summary>
    [SerializeField]
    private int m_LoadResourceAgentHelperCount = 3;     //1=>设置LoadResourceAgentHelper的数量。。
    [SerializeField]
    private int m_UpdaterResourceAgentHelperCount = 3;  //2=>设置UpdaterAgentHelper的数量。
    [SerializeField]
    private int m_LoadBundleAgentHelperCount = 3;       //3=>设置LoadBundleAgentHelper的数量。
    private ZResourceManagerEx m_ResourceManager = null;
    private bool m_EditorResourceMode = false; //编辑下模式的资源模式
    private bool m_ForceUnloadUnusedAssets = false;
    private bool m_PreorderUnloadUnusedAssets = false;
    private bool m_PerformGCCollect = false;
    private AsyncOperation m_AsyncOperation = null;
    private float m_LastOperationElapse = 0f;
    private ZResourceHelperBase m_ResourceHelper = null;

    /// <summary>
    /// 资源管理器组件初始化。
    /// </summary>
    private void Awake()
    {
        // 单件模式。
        m_ResourceManager = SingletonNew<ZResourceManagerEx>.Instance;
        // When this returns early, no helpers or lowMemory handler are registered, and Update and
        // OnDestroy skip the manager through their null checks.
        if (m_ResourceManager == null)
        {
            UnityEngine.Debug.LogError("Resource manager is invalid.");
            return;
        }

        // An existing ZResourceHelperBase on this GameObject is used as it is; only when none is
        // found is a default ZResourceHelper added.
        m_ResourceHelper = gameObject.GetComponent<ZResourceHelperBase>(); //挂资源配置脚本
        if (m_ResourceHelper == null)
        {

            m_ResourceHelper = gameObject.AddComponent<ZResourceHelper>(); //挂资源配置脚本
        }

        // Bundled content is read from the OtaName folder under StreamingAssets, and writable data
        // goes to persistentDataPath.
        m_ResourceManager.SetReadOnlyPath(ZPath.GetCombinePath(Application.streamingAssetsPath, FennoDorConfig.OtaName));
        m_ResourceManager.SetReadWritePath(Application.persistentDataPath);
        m_ResourceManager.SetDownloadManager(SingletonNew<ZDownloadManager>.Instance);
        m_ResourceManager.SetResourceHelper(m_ResourceHelper);
        m_ResourceManager.UpdatePrefixUri = ZOTAConfig.OTAServer;
        // Reachability is sampled once here; this component does not push later changes.
        m_ResourceManager.InternetReachability = Application.internetReachability;
        // The index only labels the child object: the default count of 3 yields "Load Resource
        // Agent Helper - 0" through "- 2".
        for (int i = 0; i < m_LoadResourceAgentHelperCount; i++)
        {
            AddLoadResourceAgentHelper(i);
        }

        for (int i = 0; i < m_UpdaterResourceAgentHelperCount; i++)
        {
            AddUpdaterAgentHelper(i);
        }
        
        for (int i = 0; i < m_LoadBundleAgentHelperCount; i++)
        {
            AddLoadBundleAgentHelper(i);
        }

        // Exactly one sync helper is created, and its name always uses index 0.
        AddLoadSyncResourceAgentHelper();
        Application.lowMemory += OnLowMemory; 
    }
    
    /// <summary>
    /// 添加LoadSyncResourceAgentHelper。
    /// </summary>
    private void AddLoadSyncResourceAgentHelper()
    {
        GameObject go = new GameObject();
        ZLoadResourceAgentHelper loadResourceAgentHelper = go.AddComponent<ZLoadResourceAgentHelper>();
        loadResourceAgentHelper.name = string.Format("Load Resource Sync Agent Helper - {0}", 0);
        // The helpers are parented under this component's transform, so they live in the hierarchy
        // beneath it and are destroyed along with it.
        go.transform.SetParent(this.transform);
        go.transform.localScale = Vector3.one;

        m_ResourceManager.AddLoadSyncResourceHelper(loadResourceAgentHelper);
    }
    
    /// <summary>
    /// 添加LoadBundleAgentHelper。
    /// </summary>
    private void AddLoadBundleAgentHelper(int index)
    {
        GameObject go = new GameObject();
        ZLoadResourceAgentHelper loadResourceAgentHelper = go.AddComponent<ZLoadResourceAgentHelper>();
        loadResourceAgentHelper.name = string.Format("Load Bundle Agent Helper - {0}", index);
        go.transform.SetParent(this.transform);
        go.transform.localScale = Vector3.one;

        m_ResourceManager.AddLoadBundleAgentHelper(loadResourceAgentHelper);
    }

    /// <summary>
    /// 添加LoadResourceAgentHelper。
    /// </summary>
    private void AddLoadResourceAgentHelper(int index)
    {
        GameObject go = new GameObject();
        ZLoadResourceAgentHelper loadResourceAgentHelper = go.AddComponent<ZLoadResourceAgentHelper>();
        loadResourceAgentHelper.name = string.Format("Load Resource Agent Helper - {0}", index);
        go.transform.SetParent(this.transform);
        go.transform.localScale = Vector3.one;

        m_ResourceManager.AddLoadResourceAgentHelper(loadResourceAgentHelper);
    }

    /// <summary>
    /// 添加UpdaterAgentHelper。
    /// </summary>
    private void AddUpdaterAgentHelper(int index)
    {
        GameObject go = new GameObject();
        ZUpdateAgentHelper updaterResourceAgentHelper = go.AddComponent<ZUpdateAgentHelper>();
        updaterResourceAgentHelper.name = string.Format("Resource Updater Agent Helper - {0}", index);
        go.transform.SetParent(this.transform);
        go.transform.localScale = Vector3.one;

        m_ResourceManager.AddUpdaterAgentHelper(updaterResourceAgentHelper);
    }

    /// <summary>
    /// 卸载释放资源。
    /// </summary>
    private void OnDestroy()
    {
        // Removing the handler stops the static Application.lowMemory event from calling into a
        // destroyed component.
        Application.lowMemory -= OnLowMemory;

        if (m_ResourceManager != null)
        {
            m_ResourceManager.Shutdown();
        }
    }

    /// <summary>
    /// 这个函数在设备内存不足时被调用
    /// </summary>
    private void OnLowMemory()
    {
        UnityEngine.Debug.LogWarning("Low memory reported...");
	
        if (m_ResourceManager != null)
        {
            m_ResourceManager.UnloadUnusedAssets(true);
        }
    }

    /// <summary>
    /// 组件轮询。
    /// </summary>
    private void Update()
    {
        if (m_ResourceManager != null)
        {
            // Both scaled and unscaled time are passed; when Time.timeScale is 0, deltaTime is 0,
            // while unscaledDeltaTime still advances.
            m_ResourceManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
