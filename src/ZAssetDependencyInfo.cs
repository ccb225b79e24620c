/*
 * Pairs an asset name, fixed at construction, with an array of dependency asset names that can be
 * swapped later; the array is stored and handed back by reference, so edits through either side
 * are shared.
 */
using UnityEngine;

public class ZAssetDependencyInfo
{
    private readonly string m_AssetName = null;
    private string[] m_DependencyAssetNames = null;
    
    public ZAssetDependencyInfo(string assetName, string[] dependencyAssetNames)
    {
        m_AssetName = assetName;
        m_DependencyAssetNames = dependencyAssetNames;
    }

    public string AssetName
    {
        get
        {
            return m_AssetName;
        }
    }

    public string[] GetDependencyAssetNames()
    {
        return m_DependencyAssetNames;
    }

    public void SetDependencyAssetNames(string[] dependencyAssetNames)
    {
        m_DependencyAssetNames = dependencyAssetNames;
    }
}
