/*
 * Decides for each asset bundle whether it can be used from a read-only copy or from Unity's
 * cache, or must be downloaded or removed. ZCheckInfo holds up to three versions, target,
 * read-only and read-write, and each setter may be called at most once. RefreshStatus compares
 * their hashes and asks Caching.IsVersionCached about the target hash to set Status and
 * NeedRemove. Hash and Length describe the local copy in use, while RemoteHash and RemoteLength
 * describe the target. The setters must run before RefreshStatus, which sees only the infos
 * already set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Networking;

public class ZCheckInfo
{
    private readonly ZAssetBundleName m_AssetBundleName;
    private ZCheckStatus m_Status;
    /// <summary>
    /// Starts false, and only RefreshStatus changes it afterwards.
    /// </summary>
    private bool m_NeedRemove;

    /// <summary>
    /// These three start as default structs whose Exist is false. The setters replace them with
    /// instances whose Exist is true, which is how both the once-only checks and RefreshStatus tell
    /// a set info from an unset one.
    /// </summary>
    private ZVersionInfo m_TargetVersionInfo;
    private ZVersionInfo m_ReadOnlyInfo;
    private ZVersionInfo m_ReadWriteInfo;

    public ZCheckInfo(ZAssetBundleName assetbundlename)
    {
        m_AssetBundleName = assetbundlename;
        m_Status = ZCheckStatus.Unknown;
        m_NeedRemove = false;

        m_TargetVersionInfo = new ZVersionInfo();
        m_ReadOnlyInfo = new ZVersionInfo();
        m_ReadWriteInfo = new ZVersionInfo();
    }

    public ZAssetBundleName AssetBundleName { get { return m_AssetBundleName; } }
    public long Length { get; private set; }
    public Hash128 Hash { get; private set; }
    public Hash128 RemoteHash { get; private set; }
    public long RemoteLength { get; private set; }
    public ZCheckStatus Status { get { return m_Status; } }
    public bool NeedRemove { get { return m_NeedRemove; } }

    public void SetVersionInfo(long length, Hash128 hash)
    {
        // A second call throws even with identical values, because the stored info's Exist is
        // already true.
        if (m_TargetVersionInfo.Exist)
            throw new Exception(string.Format("You must set version info of '{0}' only once.", m_AssetBundleName.FullName));

        m_TargetVersionInfo = new ZVersionInfo(length, hash);
        RemoteHash = m_TargetVersionInfo.Hash;
        RemoteLength = m_TargetVersionInfo.Length;
    }

    public void SetReadOnlyInfo(long length, Hash128 hash)
    {
        if (m_ReadOnlyInfo.Exist)
            throw new Exception(string.Format("You must set readonly info of '{0}' only once.", m_AssetBundleName.FullName));

        m_ReadOnlyInfo = new ZVersionInfo(length, hash);
        Hash = m_ReadOnlyInfo.Hash;
        Length = m_ReadOnlyInfo.Length;
    }

    public void SetReadWriteInfo(long length, Hash128 hash)
    {
        if (m_ReadWriteInfo.Exist)
            throw new Exception(string.Format("You must set read-write info of '{0}' only once.", m_AssetBundleName.FullName));

        m_ReadWriteInfo = new ZVersionInfo(length, hash);
        // Overwrites any Hash and Length set by SetReadOnlyInfo, so whichever of the two setters
        // runs later decides these properties.
        Hash = m_ReadWriteInfo.Hash;
        Length = m_ReadWriteInfo.Length;
    }

    /// <summary>
    /// .当前AssetBundle的下载配置表发生变更时，当前下载状态会自动发生相应的变化。
    /// </summary>
    public void RefreshStatus()
    {
        // With no target version the bundle is Disuse, and it needs removal only if a read-write
        // copy exists.
        if (!m_TargetVersionInfo.Exist)
        {
            m_Status = ZCheckStatus.Disuse;
            m_NeedRemove = m_ReadWriteInfo.Exist;
            return;
        }

        // A read-only copy takes precedence, so the read-write info is never consulted here.
        // NeedRemove keeps its previous value except in the cached case.
        if (m_ReadOnlyInfo.Exist)
        {
            // A read-only hash equal to the target gives StorageInReadOnly. A different hash that
            // is not cached gives NeedUpdateReadOnlyChange. A different hash that is already
            // cached gives StorageInReadWrite and moves Hash and Length to the target.
            if (m_ReadOnlyInfo.Hash == m_TargetVersionInfo.Hash)
                m_Status = ZCheckStatus.StorageInReadOnly;
            else if (!Caching.IsVersionCached(m_AssetBundleName.Name, m_TargetVersionInfo.Hash))
                m_Status = ZCheckStatus.NeedUpdateReadOnlyChange;
            else
            {
                m_Status = ZCheckStatus.StorageInReadWrite;
                m_NeedRemove = false;
                Hash = m_TargetVersionInfo.Hash;
                Length = m_TargetVersionInfo.Length;
            }
            return;
        }

        if (m_ReadWriteInfo.Exist)
        {
            if (m_ReadWriteInfo.Hash == m_TargetVersionInfo.Hash)
            {
                // The read-write hash matches the target, but a target missing from the cache
                // still needs downloading.
                if (!Caching.IsVersionCached(m_AssetBundleName.Name, m_TargetVersionInfo.Hash))
                {
                    m_Status = ZCheckStatus.NeedUpdateAdd;
                    m_NeedRemove = false;
                }
                else
                {
                    m_Status = ZCheckStatus.StorageInReadWrite;
                    m_NeedRemove = false;
                }
            }
            else
            {
                // The read-write copy is out of date. If the target is not cached, the old copy is
                // marked for removal; if it is cached, NeedRemove keeps its previous value.
                if (!Caching.IsVersionCached(m_AssetBundleName.Name, m_TargetVersionInfo.Hash))
                {
                    m_Status = ZCheckStatus.NeedUpdatReadWriteChange;
                    m_NeedRemove = true;
                }
                else
                {
                    m_Status = ZCheckStatus.StorageInReadWrite;
                    Hash = m_TargetVersionInfo.Hash;
                    Length = m_TargetVersionInfo.Length;
                }
            }
            return;
        }

        // Neither local copy is known, so the status depends only on the cache, and NeedRemove is
        // left unchanged.
        if (!Caching.IsVersionCached(m_AssetBundleName.Name, m_TargetVersionInfo.Hash))
        {
            m_Status = ZCheckStatus.NeedUpdateAdd;
        }
        else
        {
            m_Status = ZCheckStatus.StorageInReadWrite;
            Hash = m_TargetVersionInfo.Hash;
            Length = m_TargetVersionInfo.Length;
        }
    }
}

/// <summary>
/// Immutable. default(ZVersionInfo) has Exist false, length 0 and a default hash, and that is how
/// an unset version is represented.
/// </summary>
public struct ZVersionInfo
{
    private readonly long m_Length;
    private readonly Hash128 m_Hash;
    private readonly bool m_Exist;

    public ZVersionInfo(long length, Hash128 hash)
    {
        m_Exist = true;
        m_Length = length;
        m_Hash = hash;
    }

    public bool Exist { get { return m_Exist; } }
    public long Length { get { return m_Length; } }
    public Hash128 Hash { get { return m_Hash; } }
}
