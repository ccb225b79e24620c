/*
 * Pairs an asset's name, fixed at construction, with the bundle name it belongs to; only the
 * bundle name can change afterwards.
 */
using UnityEngine;

public class ZAssetInfo
{
    private readonly string m_AssetName;
    private ZAssetBundleName m_AssetBundleName;

    public ZAssetInfo(string assetName, ZAssetBundleName resourceName)
    {
        m_AssetName = assetName;
        m_AssetBundleName = resourceName;
    }

    public string AssetName
    {
        get
        {
            return m_AssetName;
        }
    }

    public ZAssetBundleName AssetBundleName
    {
        get
        {
            return m_AssetBundleName;
        }
    }

    /// <summary>
    /// Replaces the bundle name in place, so every holder of this instance sees the new one.
    /// </summary>
    public void SetResourceName(ZAssetBundleName resourceName)
    {
        m_AssetBundleName = resourceName;
    }
}
