// Stand-in for the Unity engine's DownloadHandler (UnityEngine.Networking), written for this project; not Unity's code.
using System.Text;

namespace UnityEngine.Networking
{
    /// Receives the body of a UnityWebRequest when the transfer ends.
    public class DownloadHandler
    {
        byte[] _data;
        volatile bool _done;

        public bool isDone { get { return _done; } }

        public byte[] data { get { return _data; } }

        /// The body as UTF-8 text; empty when there is none.
        public string text
        {
            get
            {
                if (_data == null || _data.Length == 0) return "";
                return new UTF8Encoding(false).GetString(_data).TrimStart('\uFEFF');
            }
        }

        /// Called on the transfer's thread; returns an error text when the body is unusable.
        internal virtual string Receive(string url, byte[] body)
        {
            _data = body;
            _done = true;
            return null;
        }
    }
}
