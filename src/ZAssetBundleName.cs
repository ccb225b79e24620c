/*
 * Immutable value key for an asset bundle: a required name plus an optional variant, printed as
 * Name.Variant when a variant is present. Equality, inequality and ordering all go through
 * CompareTo(ZAssetBundleName), which orders by name and then by variant, so the struct works as a
 * sorted or hashed key.
 */
using System;
using UnityEngine;

[Serializable()]
public struct ZAssetBundleName : IComparable, IComparable<ZAssetBundleName>, IEquatable<ZAssetBundleName>
{
    private readonly string m_Name;
    private readonly string m_Variant;

    /// <summary>
    /// 初始化资源名称的新实例。
    /// </summary>
    /// <param name="name">资源名称。</param>
    /// <param name="variant">资源变体名称。</param>
    public ZAssetBundleName(string name, string variant = null)
    {
        // Only the name is validated; a null variant means no variant, while an empty-string
        // variant is stored as given.
        if (string.IsNullOrEmpty(name))
        {
            throw new Exception("Resource name is invalid.");
        }

        m_Name = name;
        m_Variant = variant;
    }

    /// <summary>
    /// 获取资源名称。
    /// </summary>
    public string Name
    {
        get
        {
            return m_Name;
        }
    }

    /// <summary>
    /// 获取资源变体名称。
    /// </summary>
    public string Variant
    {
        get
        {
            return m_Variant;
        }
    }

    /// <summary>
    /// 获取是否有变体名称。
    /// </summary>
    public bool IsVariant
    {
        get
        {
            // Only null counts as no variant, so a variant of "" still makes FullName end with a
            // dot, as in "name.".
            return m_Variant != null;
        }
    }

    /// <summary>
    /// 获取带有变体的全名，格式：Name.Variant。
    /// </summary>
    public string FullName
    {
        get
        {
            return IsVariant ? string.Format("{0}.{1}", m_Name, m_Variant) : m_Name;
        }
    }

    /// <summary>
    /// 获取带有变体的全名字符串，格式：Name.Variant。
    /// </summary>
    /// <returns>带有变体的全名，格式：Name.Variant。</returns>
    public override string ToString()
    {
        return FullName;
    }

    public override int GetHashCode()
    {
        // Without a variant the name's hash is used as is; with one, the two hashes are combined
        // by XOR.
        return m_Variant == null ? m_Name.GetHashCode() : m_Name.GetHashCode() ^ m_Variant.GetHashCode();
    }

    /// <summary>
    /// 获取对象是否相等。
    /// </summary>
    /// <param name="value">要检查的对象。</param>
    /// <returns>对象是否相等。</returns>
    public override bool Equals(object value)
    {
        return value is ZAssetBundleName && this == (ZAssetBundleName)value;
    }

    public bool Equals(ZAssetBundleName resourceName)
    {
        return this == resourceName;
    }

    /// <summary>
    /// 判断两个资源名称是否相同。
    /// </summary>
    /// <param name="resourceName1">资源名称一。</param>
    /// <param name="resourceName2">资源名称二。</param>
    /// <returns>两个资源名称是否相同。</returns>
    public static bool operator ==(ZAssetBundleName resourceName1, ZAssetBundleName resourceName2)
    {
        // Equality means a zero comparison, so ==, != and Equals always agree with the sort order.
        return resourceName1.CompareTo(resourceName2) == 0;
    }

    public static bool operator !=(ZAssetBundleName resourceName1, ZAssetBundleName resourceName2)
    {
        return resourceName1.CompareTo(resourceName2) != 0;
    }

    public int CompareTo(object value)
    {
        // A null object sorts before every name.
        if (value == null)
        {
            return 1;
        }

        if (!(value is ZAssetBundleName))
        {
            throw new Exception("Type of value is invalid.");
        }

        return CompareTo((ZAssetBundleName)value);
    }

    public int CompareTo(ZAssetBundleName resourceName)
    {
        int result = string.Compare(m_Name, resourceName.m_Name);
        if (result != 0)
        {
            return result;
        }

        // Reached only when the names tie; string.Compare puts null before any string, so ("ui",
        // null) sorts before ("ui", "hd").
        return string.Compare(m_Variant, resourceName.m_Variant);
    }
}
