// Stand-in for the Unity engine's UploadHandlerRaw (UnityEngine.Networking), written for this project; not Unity's code.
namespace UnityEngine.Networking
{
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            _data = data;
        }
    }
}
