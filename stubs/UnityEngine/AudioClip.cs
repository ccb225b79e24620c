// Stand-in for the Unity engine's AudioClip (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    /// A sound. No samples exist here: a clip is silent, loaded, of length 0 unless set.
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        public float length { get; internal set; }

        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
    }
}
