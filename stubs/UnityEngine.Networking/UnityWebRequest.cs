// Stand-in for the Unity engine's UnityWebRequest (UnityEngine.Networking), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// A real HTTP (or file://) request, sent by Send(). The transfer runs on a task; isDone and the
    /// operation flip when it ends. A host that does not resolve or answer gives isNetworkError with
    /// Unity's error text; an answer of 400 or more gives isHttpError.
    public class UnityWebRequest : IDisposable
    {
        readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        WebTransport _transport;
        UnityWebRequestAsyncOperation _operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        /// Seconds; 0 means the stand-in's default of 30 s.
        public int timeout { get; set; }

        public bool chunkedTransfer { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            _headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation Send()
        {
            if (_operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            _operation = new UnityWebRequestAsyncOperation(this);
            DownloadHandler handler = downloadHandler;
            Func<WebTransport, string> onReceived = t => handler == null ? null : handler.Receive(t.Url, t.Data);
            Action onDone = () => _operation.Finish();

            DownloadHandlerAssetBundle bundleHandler = handler as DownloadHandlerAssetBundle;
            byte[] cached = bundleHandler == null ? null : Caching.Read(url, bundleHandler.Hash);
            if (cached != null)
            {
                _transport = WebTransport.FromData(url, cached, onReceived, onDone);
            }
            else
            {
                UploadHandler upload = uploadHandler;
                _transport = WebTransport.Start(url, method, upload == null ? null : upload.data, upload == null ? null : upload.contentType,
                    _headers, timeout, onReceived, onDone);
            }
            return _operation;
        }

        public bool isDone { get { return _transport != null && _transport.Done; } }

        public bool isNetworkError { get { return isDone && _transport.IsNetworkError; } }

        public bool isHttpError { get { return isDone && _transport.IsHttpError; } }

        public string error { get { return isDone ? _transport.Error : null; } }

        public long responseCode { get { return isDone ? _transport.ResponseCode : 0; } }

        public float downloadProgress { get { return _transport == null ? 0f : _transport.Progress; } }

        public ulong downloadedBytes { get { return _transport == null ? 0UL : (ulong)_transport.DownloadedBytes; } }

        public void Abort()
        {
            if (_transport != null) _transport.Abort();
        }

        public void Dispose()
        {
            Abort();
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "GET");
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "POST");
            UploadHandlerRaw upload = new UploadHandlerRaw(formData.Body());
            upload.contentType = formData.ContentType;
            request.uploadHandler = upload;
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        /// A bundle by URL and version hash: served from Caching when that version is there,
        /// otherwise downloaded and cached.
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "GET");
            request.downloadHandler = new DownloadHandlerAssetBundle(uri, hash);
            return request;
        }
    }
}
