// Stand-in for the Unity engine's UploadHandler (UnityEngine.Networking), written for this project; not Unity's code.
namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] _data;

        public string contentType { get; set; }

        public byte[] data { get { return _data; } }
    }
}
