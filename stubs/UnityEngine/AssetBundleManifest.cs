// Stand-in for the Unity engine's AssetBundleManifest (UnityEngine), written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// The hashes of a build's bundles. No bundle here carries a manifest, so none is ever made and
    /// an unknown name gives the empty hash, as in Unity.
    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, Hash128> _hashes = new Dictionary<string, Hash128>();

        AssetBundleManifest() { }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 hash;
            return _hashes.TryGetValue(assetBundleName ?? "", out hash) ? hash : new Hash128();
        }
    }
}
