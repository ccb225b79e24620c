/*
 * Runs HTTP requests as coroutines on the ZHttpManager singleton. MakeHTTPRequest wraps a
 * ZNetworkHttpRequest and starts that object's DoRequest. The static Post, Get and Upload build a
 * UnityWebRequest and pass it to StartRequest, which runs the private DoRequest and reports
 * success and the response text to a callback.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using UnityEngine.Networking;

namespace ElsaDex
{
    /// <summary>
    /// 网络请求管理类,所有的http请求都走这个类
    /// </summary>
    public class ZHttpManager : Singleton<ZHttpManager>
    {
        public ZHttpManager()
        {

        }

        /// <summary>
        /// 发送一个http请求
        /// </summary>
        public void MakeHTTPRequest(string url, string param, Action<bool, string> onRequestResult, int timeout)
        {
            ZNetworkHttpRequest httprequest = new ZNetworkHttpRequest(url, param, false, onRequestResult, timeout);

            StartCoroutine(httprequest.DoRequest());

        }

        /// <summary>
        /// Passes true to the ZNetworkHttpRequest constructor. It hands the request to
        /// OnSendRequest before the coroutine starts, so the caller can set it up before it is
        /// sent.
        /// </summary>
        public void MakeHTTPRequest(string url, string param, Action<ZNetworkHttpRequest> OnSendRequest, Action<bool, string> onRequestResult, int timeout)
        {
            ZNetworkHttpRequest httprequest = new ZNetworkHttpRequest(url, param, true, onRequestResult, timeout);
            if(OnSendRequest != null)
            {
                OnSendRequest(httprequest);
            }
            StartCoroutine(httprequest.DoRequest());

        }

        public static void Post(string url, string data, string token, System.Action<bool, string> callback)
        {
            UnityWebRequest request = new UnityWebRequest(url, "POST");
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data));
            // The body is sent as UTF-8 JSON. The bearer header is added only for a non-empty
            // token.
            request.uploadHandler.contentType = "application/json; charset=UTF-8";
            request.downloadHandler = new DownloadHandlerBuffer();
            if (!string.IsNullOrEmpty(token))
            {
                request.SetRequestHeader("authorization", "bearer " + token);
            }
            StartRequest(request, callback);
        }

        public static void Get(string url, string token, System.Action<bool, string> callback)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            if (!string.IsNullOrEmpty(token))
            {
                request.SetRequestHeader("authorization", "bearer " + token);
            }
            StartRequest(request, callback);
        }

        public static void Upload(string url, string filename, byte[] data, System.Action<bool, string> callback)
        {
            WWWForm form = new WWWForm();
            // Sent as a multipart form with a single field named file, labelled image/png.
            form.AddBinaryData("file", data, filename, "image/png");
            var request = UnityWebRequest.Post(url, form);
            StartRequest(request, callback);
        }

        /// <summary>
        /// Static callers still need the singleton instance, since the coroutine runs on it.
        /// </summary>
        public static void StartRequest(UnityWebRequest request, Action<bool, string> callback)
        {
            Singleton<ZHttpManager>.Instance.StartCoroutine(DoRequest(request, callback));
        }

        private static IEnumerator DoRequest(UnityWebRequest request, Action<bool, string> callback)
        {
            yield return request.Send();

            // The text is empty when there is no download handler. On errors it still carries the
            // response body.
            string text = string.Empty;
            if(request.downloadHandler != null)
            {
                text = request.downloadHandler.text;
            }
            bool ok = true;
            // Either a connection failure or an HTTP error status such as 404 sets ok to false.
            // The callback still runs with the text.
            if (request.isNetworkError || request.isHttpError)
            {
                ok = false;
                Debug.LogErrorFormat("http err:url={0}, code={1},text={2}", request.url, request.responseCode, text);
            }
            if (callback != null)
            {
                callback(ok, text);
            }
        }
    }
}
