// Stand-in for the transfer engine behind Unity's UnityWebRequest and WWW (UnityEngine.Networking), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// One transfer. A file:// URL is read at once, on the caller's thread; any other URL runs on a
    /// task with HttpClient, so Done flips from that thread without waiting for a frame. A host that
    /// does not resolve or answer ends as Unity's network error.
    internal sealed class WebTransport
    {
        internal const int DefaultTimeoutSeconds = 30;

        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;
        long _downloadedBytes;
        long _contentLength = -1;
        bool _aborted;

        internal string Url;
        internal bool IsNetworkError;
        internal bool IsHttpError;
        internal string Error;
        internal long ResponseCode;
        internal byte[] Data;
        internal Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// Runs on the transfer's thread after the body has arrived and before Done flips (for
        /// example to store a bundle in the cache). Returning an error text fails the transfer.
        internal Func<WebTransport, string> OnReceived;

        /// Runs once, on the transfer's thread, right after Done flips.
        internal Action OnDone;

        internal bool Done { get { return _done; } }
        internal long DownloadedBytes { get { return Interlocked.Read(ref _downloadedBytes); } }

        internal float Progress
        {
            get
            {
                if (_done) return 1f;
                long total = Interlocked.Read(ref _contentLength);
                if (total <= 0) return 0f;
                return Math.Min(1f, (float)DownloadedBytes / total);
            }
        }

        internal static bool IsFileUrl(string url)
        {
            return url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase);
        }

        internal static string FilePathOf(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile) return uri.LocalPath;
            string path = url.Substring("file:".Length);
            while (path.StartsWith("//")) path = path.Substring(1);
            return path;
        }

        internal static WebTransport Start(string url, string method, byte[] body, string contentType,
            IEnumerable<KeyValuePair<string, string>> headers, int timeoutSeconds, Func<WebTransport, string> onReceived, Action onDone)
        {
            WebTransport t = new WebTransport();
            t.Url = url;
            t.OnReceived = onReceived;
            t.OnDone = onDone;
            if (IsFileUrl(url))
            {
                // The file is read and the transfer finished before Start returns, so OnDone and
                // the operation's completion run inside Send, whereas in Unity a request always
                // completes in a later frame.
                t.ReadFile();
                return t;
            }

            // A timeout of 0 or below becomes 30 seconds here, whereas in Unity a UnityWebRequest
            // timeout of 0 means no timeout is applied.
            int timeout = timeoutSeconds > 0 ? timeoutSeconds : DefaultTimeoutSeconds;
            List<KeyValuePair<string, string>> headerList = headers == null ? new List<KeyValuePair<string, string>>() : new List<KeyValuePair<string, string>>(headers);
            Task.Run(() => t.RunHttp(method, body, contentType, headerList, timeout));
            return t;
        }

        /// A transfer whose body is already at hand (a cached bundle): it is done at once.
        internal static WebTransport FromData(string url, byte[] data, Func<WebTransport, string> onReceived, Action onDone)
        {
            WebTransport t = new WebTransport();
            t.Url = url;
            t.OnReceived = onReceived;
            t.OnDone = onDone;
            t.Data = data;
            t.ResponseCode = 200;
            t._downloadedBytes = data.Length;
            t.Received();
            t.Finish();
            return t;
        }

        internal void Abort()
        {
            if (_done) return;
            _aborted = true;
            try { _cancel.Cancel(); } catch (ObjectDisposedException) { }
        }

        void ReadFile()
        {
            string path = FilePathOf(Url);
            try
            {
                if (!File.Exists(path))
                {
                    Fail("Cannot connect to destination host");
                }
                else
                {
                    Data = File.ReadAllBytes(path);
                    ResponseCode = 200;
                    _downloadedBytes = Data.Length;
                    Received();
                }
            }
            catch (Exception)
            {
                Fail("Cannot connect to destination host");
            }

            Finish();
        }

        async Task RunHttp(string method, byte[] body, string contentType, List<KeyValuePair<string, string>> headers, int timeoutSeconds)
        {
            try
            {
                _cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), Url))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(contentType))
                            request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }

                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }

                    using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, _cancel.Token).ConfigureAwait(false))
                    {
                        ResponseCode = (long)response.StatusCode;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                            ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                            ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                        if (response.Content.Headers.ContentLength.HasValue)
                            Interlocked.Exchange(ref _contentLength, response.Content.Headers.ContentLength.Value);

                        using (Stream stream = await response.Content.ReadAsStreamAsync(_cancel.Token).ConfigureAwait(false))
                        using (MemoryStream buffer = new MemoryStream())
                        {
                            byte[] chunk = new byte[16384];
                            int read;
                            while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, _cancel.Token).ConfigureAwait(false)) > 0)
                            {
                                buffer.Write(chunk, 0, read);
                                Interlocked.Add(ref _downloadedBytes, read);
                            }

                            Data = buffer.ToArray();
                        }

                        if (ResponseCode >= 400)
                        {
                            // The handler still gets the error body, as in Unity.
                            if (OnReceived != null) OnReceived(this);
                            IsHttpError = true;
                            Error = "HTTP/1.1 " + ResponseCode + " " + response.ReasonPhrase;
                        }
                        else
                        {
                            Received();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Fail(_aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                Fail(e.HttpRequestError == HttpRequestError.NameResolutionError
                    ? "Cannot resolve destination host"
                    : "Cannot connect to destination host");
            }
            catch (Exception)
            {
                Fail("Cannot connect to destination host");
            }
            finally
            {
                Finish();
            }
        }

        void Finish()
        {
            _done = true;
            if (OnDone != null) OnDone();
        }

        void Received()
        {
            if (OnReceived == null) return;
            string error = OnReceived(this);
            if (error != null) Error = error;
        }

        void Fail(string error)
        {
            IsNetworkError = true;
            Error = error;
            Data = null;
        }
    }
}
