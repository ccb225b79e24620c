// Stand-in for the Unity engine's TextAsset (UnityEngine), written for this project; not Unity's code.
using System.Text;

namespace UnityEngine
{
    /// A text or binary file from Resources (.json, .txt, .bytes...).
    public class TextAsset : Object
    {
        byte[] _bytes;
        string _text;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            _text = text ?? "";
            _bytes = Encoding.UTF8.GetBytes(_text);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                if (_text is null)
                {
                    int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                    _text = Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
                }
                return _text;
            }
        }

        public byte[] bytes { get { return _bytes; } }

        public override string ToString() { return text; }
    }
}
