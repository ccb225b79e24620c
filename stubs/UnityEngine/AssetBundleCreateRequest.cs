// Stand-in for the Unity engine's AssetBundleCreateRequest (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle _assetBundle;

        internal AssetBundleCreateRequest(AssetBundle assetBundle) { _assetBundle = assetBundle; }

        public AssetBundle assetBundle { get { return _assetBundle; } }

        internal void Finish() { Complete(); }
    }
}
