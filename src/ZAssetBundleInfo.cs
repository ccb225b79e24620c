/*
 * Describes one asset bundle. Its name and byte length are fixed at construction, and its Hash128
 * is parsed from a string. Its load type and read-only-storage flag can be changed later through
 * SetLoadType and SetStorageInReadOnly. The constructor logs an error when the parsed hash is not
 * valid, unless the bundle loads from file.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ZAssetBundleInfo
{
    private readonly ZAssetBundleName m_AssetBundleName;
    private readonly long m_Length;
    private Hash128 m_Resourcehash128;
    private ZLoadType m_LoadType;
    private bool m_StorageInReadOnly;

    public ZAssetBundleInfo(ZAssetBundleName assetBundleName, ZLoadType loadType, long length, string hash, bool storageInReadOnly)
    {
        m_AssetBundleName = assetBundleName;
        m_Length = length;
        m_Resourcehash128 = Hash128.Parse(hash);
        m_LoadType = loadType;
        m_StorageInReadOnly = storageInReadOnly;
        // Only bundles loaded from file may carry an invalid hash; for any other load type an
        // invalid hash is logged, but the object is still built and returned.
        if (m_LoadType != ZLoadType.LoadFromFile && !m_Resourcehash128.isValid)
        {
            Debug.LogError(string.Format("ResourceInfo {0} hash is Valid", m_AssetBundleName));
        }
    }
    public ZAssetBundleName AssetBundleName
    {
        get
        {
            return m_AssetBundleName;
        }
    }
    public long Length
    {
        get
        {
            return m_Length;
        }
    }
    public Hash128 ResourceHash128
    {
        get
        {
            return m_Resourcehash128;
        }
    }
    public ZLoadType LoadType
    {
        get
        {
            return m_LoadType;
        }
    }

    public bool StorageInReadOnly
    {
        get
        {
            return m_StorageInReadOnly;
        }
    }
    public void SetLoadType(ZLoadType type)
    {
        this.m_LoadType = type;
    }
    public void SetStorageInReadOnly(bool storageInReadOnly)
    {
        this.m_StorageInReadOnly = storageInReadOnly;
    }
}
