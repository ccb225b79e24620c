// Stand-in for the Unity engine's DownloadHandlerAssetBundle (UnityEngine.Networking), written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// Turns the body into an AssetBundle and, with a valid hash, keeps it in Caching; a request
    /// for a cached version is served from the cache without a transfer.
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly Hash128 _hash;
        Dictionary<string, byte[]> _entries;
        string _name;
        AssetBundle _assetBundle;

        internal DownloadHandlerAssetBundle(string url, Hash128 hash)
        {
            _hash = hash;
            _name = Caching.NameOf(url);
        }

        internal Hash128 Hash { get { return _hash; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle is null && _entries != null) _assetBundle = new AssetBundle(_name, _entries);
                return _assetBundle;
            }
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            DownloadHandlerAssetBundle handler = www.downloadHandler as DownloadHandlerAssetBundle;
            return handler == null ? null : handler.assetBundle;
        }

        internal override string Receive(string url, byte[] body)
        {
            _entries = AssetBundle.ReadEntries(body);
            if (_entries == null)
            {
                base.Receive(url, null);
                return "The downloaded data is not a valid AssetBundle: " + url;
            }

            Caching.Store(url, _hash, body);
            return base.Receive(url, body);
        }
    }
}
