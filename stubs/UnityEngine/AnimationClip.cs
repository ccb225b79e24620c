// Stand-in for the Unity engine's AnimationClip and RuntimeAnimatorController (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine
{
    /// An animation, by name; it has no curves here, so its length is 0 unless set.
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        public float length { get; set; }

        public bool legacy { get; set; } = true;
    }

    public class RuntimeAnimatorController : Object
    {
        protected RuntimeAnimatorController() { }

        internal static RuntimeAnimatorController Placeholder() { return new RuntimeAnimatorController(); }
    }
}
