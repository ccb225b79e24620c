// Stand-in for the Unity engine's DownloadHandlerBuffer (UnityEngine.Networking), written for this project; not Unity's code.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
