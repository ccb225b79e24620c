/*
 * Wraps one loaded asset bundle object together with its name and the resource helper that unloads
 * it. Release passes the wrapped object to that helper and then drops the reference.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// ab包对象，标记使用该ab包的对象，当所有的使用者都释放后，会调用底层接口来卸载资源
/// </summary>
public class ZAssetBundleObject
{    
    private readonly IResourceHelper m_ResourceHelper;
    private object m_Target;
    private readonly string m_Name;

    /// <summary>
    /// The helper is checked up front because Release calls it without a check. Name and target are
    /// stored as given, even when null.
    /// </summary>
    public ZAssetBundleObject(string name, object target, IResourceHelper resourceHelper)
    {
        if (resourceHelper == null)
        {
            throw new Exception("Resource helper is invalid.");
        }

        m_ResourceHelper = resourceHelper;
        m_Name = name;
        m_Target = target;
    }

    /// <summary>
    /// ab名称，是ab包从服务器url截取得到的名称，是唯一的，用于判断唯一
    /// </summary>
    public string Name
    {
        get
        {
            return m_Name;
        }
    }

    /// <summary>
    /// 真正的ab包资源，可以通过target转换为AssetBundle对象，然后进行相应操作
    /// </summary>
    public object Target
    {
        get
        {
            return m_Target;
        }
    }

    /// <summary>
    /// 释放，调用底层方法，进行真正的清理操作
    /// </summary>
    /// <param name="unloadAllLoadedObjects">是否需要卸载所有资源</param>
    public void Release(bool unloadAllLoadedObjects = true)
    {
        m_ResourceHelper.Release(m_Target, unloadAllLoadedObjects);
        // Clearing the field means a second Release passes null to the helper.
        m_Target = null;
    }
    
}
