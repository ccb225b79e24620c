/*
 * Forwards ordering, equality and hashing straight to ZAssetBundleName's own CompareTo, Equals and
 * GetHashCode, so one instance can serve both sorted and hashed collections.
 */
using System;
using System.Collections.Generic;

public class ZAssetBundleNameComparer : IComparer<ZAssetBundleName>, IEqualityComparer<ZAssetBundleName>
{
    public int Compare(ZAssetBundleName x, ZAssetBundleName y)
    {
        return x.CompareTo(y);
    }

    public bool Equals(ZAssetBundleName x, ZAssetBundleName y)
    {
        return x.Equals(y);
    }

    public int GetHashCode(ZAssetBundleName obj)
    {
        return obj.GetHashCode();
    }
}
