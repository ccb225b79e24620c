// Stand-in for the Unity engine's Caching (UnityEngine), written for this project; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    /// Unity's versioned bundle cache: one folder per bundle name under
    /// persistentDataPath/UnityCache, one subfolder per hash holding the bundle's bytes. The name of
    /// a URL is its last path segment, as Unity names cached bundles.
    public static class Caching
    {
        public static bool ready { get { return true; } }

        internal static string CacheRoot { get { return Path.Combine(Application.persistentDataPath, "UnityCache"); } }

        internal static string NameOf(string urlOrName)
        {
            string name = urlOrName ?? "";
            int query = name.IndexOf('?');
            if (query >= 0) name = name.Substring(0, query);
            name = name.Replace('\\', '/').TrimEnd('/');
            int slash = name.LastIndexOf('/');
            return slash >= 0 ? name.Substring(slash + 1) : name;
        }

        internal static string FileOf(string urlOrName, Hash128 hash)
        {
            return Path.Combine(CacheRoot, NameOf(urlOrName), hash.ToString(), "__data");
        }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return hash.isValid && File.Exists(FileOf(url, hash));
        }

        public static bool ClearOtherCachedVersions(string assetBundleName, Hash128 hash)
        {
            string folder = Path.Combine(CacheRoot, NameOf(assetBundleName));
            if (!Directory.Exists(folder)) return true;
            string keep = hash.ToString();
            foreach (string version in Directory.GetDirectories(folder))
            {
                if (!string.Equals(Path.GetFileName(version), keep, StringComparison.OrdinalIgnoreCase))
                    Directory.Delete(version, true);
            }
            // This gives true every time, while Unity returns false when a cached version is in
            // use and cannot be removed.
            return true;
        }

        public static bool ClearAllCachedVersions(string assetBundleName)
        {
            string folder = Path.Combine(CacheRoot, NameOf(assetBundleName));
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            return true;
        }

        internal static byte[] Read(string url, Hash128 hash)
        {
            return IsVersionCached(url, hash) ? File.ReadAllBytes(FileOf(url, hash)) : null;
        }

        internal static void Store(string url, Hash128 hash, byte[] data)
        {
            if (!hash.isValid || data == null) return;
            string file = FileOf(url, hash);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
        }
    }
}
