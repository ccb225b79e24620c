// Stand-in for the Unity engine's WWWForm (UnityEngine), written for this project; not Unity's code.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// A multipart/form-data body.
    public class WWWForm
    {
        struct Field
        {
            public string Name;
            public byte[] Contents;
            public string FileName;
            public string MimeType;
        }

        readonly List<Field> _fields = new List<Field>();
        readonly string _boundary = "unity-form-" + System.Guid.NewGuid().ToString("N");

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            _fields.Add(new Field { Name = fieldName, Contents = contents, FileName = fileName ?? fieldName + ".dat", MimeType = mimeType ?? "application/octet-stream" });
        }

        /// <summary>
        /// Unity exposes this through WWWForm.headers and the body through data; here both are
        /// internal members.
        /// </summary>
        internal string ContentType { get { return "multipart/form-data; boundary=" + _boundary; } }

        internal byte[] Body()
        {
            MemoryStream body = new MemoryStream();
            foreach (Field f in _fields)
            {
                Write(body, "--" + _boundary + "\r\n");
                Write(body, "Content-Disposition: form-data; name=\"" + f.Name + "\"; filename=\"" + f.FileName + "\"\r\n");
                Write(body, "Content-Type: " + f.MimeType + "\r\n\r\n");
                body.Write(f.Contents ?? new byte[0], 0, f.Contents == null ? 0 : f.Contents.Length);
                Write(body, "\r\n");
            }
            Write(body, "--" + _boundary + "--\r\n");
            return body.ToArray();
        }

        static void Write(MemoryStream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
