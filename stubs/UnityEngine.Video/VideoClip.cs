// Stand-in for the Unity engine's VideoClip (UnityEngine.Video), written for this project; not Unity's code.
namespace UnityEngine.Video
{
    /// A video asset; the game only names the type.
    public sealed class VideoClip : Object
    {
    }
}
