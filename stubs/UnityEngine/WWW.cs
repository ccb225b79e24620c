// Stand-in for the Unity engine's WWW (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// A GET started by the constructor. A file:// URL is read within the constructor, so isDone is
    /// already true; other URLs complete on a background task, so isDone flips without a frame and
    /// `while (!www.isDone);` ends.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransport _transport;
        Hash128 _hash;
        Texture2D _texture;
        AssetBundle _assetBundle;
        bool _assetBundleRead;

        public WWW(string url)
        {
            this.url = url;
            _transport = WebTransport.Start(url, "GET", null, null, null, 0, null, null);
        }

        WWW(string url, Hash128 hash, byte[] cached)
        {
            this.url = url;
            _hash = hash;
            if (cached != null)
                _transport = WebTransport.FromData(url, cached, null, null);
            else
                _transport = WebTransport.Start(url, "GET", null, null, null, 0, StoreInCache, null);
        }

        /// The bundle of that version from Caching, or downloaded and put there.
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            return new WWW(url, hash, Caching.Read(url, hash));
        }

        string StoreInCache(WebTransport transport)
        {
            if (AssetBundle.ReadEntries(transport.Data) == null) return "The downloaded data is not a valid AssetBundle: " + url;
            Caching.Store(url, _hash, transport.Data);
            return null;
        }

        public string url { get; private set; }

        public override bool keepWaiting { get { return !_transport.Done; } }

        public bool isDone { get { return _transport.Done; } }

        /// Null on success.
        public string error { get { return _transport.Done ? _transport.Error : null; } }

        public float progress { get { return _transport.Progress; } }

        public string text
        {
            get
            {
                byte[] data = _transport.Done ? _transport.Data : null;
                if (data == null || data.Length == 0) return "";
                return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
            }
        }

        /// The image as a texture; null when nothing usable arrived.
        public Texture2D texture
        {
            get
            {
                if (_texture is null && _transport.Done && _transport.Data != null)
                {
                    Texture2D t = new Texture2D(2, 2);
                    if (t.LoadImage(_transport.Data)) _texture = t;
                }
                return _texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!_assetBundleRead && _transport.Done && string.IsNullOrEmpty(_transport.Error))
                {
                    _assetBundleRead = true;
                    Dictionary<string, byte[]> entries = AssetBundle.ReadEntries(_transport.Data);
                    if (entries != null) _assetBundle = new AssetBundle(Caching.NameOf(url), entries);
                }
                return _assetBundle;
            }
        }

        public void Dispose()
        {
            _transport.Abort();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }
    }
}
