/*
 * Static table that maps resource folder paths to bundle names, with a flag for whether each
 * bundle is remote. Only the Music entry is marked remote.
 */
using System.Collections.Generic;

public class ZAssetBundleDesc
{
    public string path;
    public string bundle;
    public bool isRemote;
    /// <summary>
    /// A public, mutable static list shared by every caller, so any change made at runtime is seen
    /// everywhere.
    /// </summary>
    public static List<ZAssetBundleDesc> descs = new List<ZAssetBundleDesc>
    {
        new ZAssetBundleDesc
        {
            path = "Music",
            bundle = "music",
            isRemote = true,
        },
        new ZAssetBundleDesc
        {
            path = "Share/bg",
            bundle = "share_bg",
            isRemote = false,
        },
        new ZAssetBundleDesc
        {
            path = "Sound",
            bundle = "sound",
            isRemote = false,
        },
        new ZAssetBundleDesc
        {
            path = "Rooms/Common",
            bundle = "rooms_common",
            isRemote = false,
        },
        new ZAssetBundleDesc
        {
            path = "Tables",
            bundle = "table",
            isRemote = false,
        }
    };
}
