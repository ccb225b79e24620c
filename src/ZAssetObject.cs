/*
 * Holds an asset's name, owner object, dependency assets and loaded resource in read-only fields
 * set once by the constructor; nothing here reads them back.
 */
using UnityEngine.UI;

/// <summary>
/// 资源对象，标记使用该资源的对象，当所有的使用者都释放后，会调用底层接口来卸载资源
/// </summary>
public class ZAssetObject {
    private readonly object[] m_DependencyAssets;
    private readonly object m_Resource;
    private readonly string m_Name;
    private readonly object m_Target;

    public ZAssetObject(string name, object target, object[] dependencyAssets, object resource)
    {
        m_Name = name;
        m_Target = target;       
        m_DependencyAssets = dependencyAssets;
        m_Resource = resource;
    }

}
