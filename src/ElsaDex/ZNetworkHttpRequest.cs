/*
 * Sends one POST request with an optional JSON body and caller-set headers, run as a Unity
 * coroutine, and reports the outcome to a callback. The constructor captures the URL, body,
 * timeout and callback. Headers are copied into the request only when DoRequest builds it, so
 * SetHeader must be called before that. While a request is in flight, its URL sits in a static
 * list shared by every instance, and the list is logged on each change. When the send finishes,
 * the callback gets a success flag and either the response text or the error text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using System.Text;

namespace ElsaDex
{
    public class ZNetworkHttpRequest
    {
        private System.Action<bool, string> OnRequestResult;
        private Dictionary<string, string> mHeaders = new Dictionary<string, string>();
        private string url;
        private string param;
        private int timeout;
        private bool needToken;
        /// <summary>
        /// Shared by all instances, so the same URL can appear several times when parallel requests
        /// target it; Remove drops only the first match.
        /// </summary>
        private static List<string> _sendingUrls = new List<string>();

        public ZNetworkHttpRequest(string url, string param, bool needToken, Action<bool, string> onRequestResult, int timeout)
        {
            this.url = url;
            this.param = param;
            this.needToken = needToken;
            this.timeout = timeout;
            OnRequestResult = onRequestResult;
        }

        public bool NeedToken
        {
            get { return needToken; }
            set { needToken = value; }
        }

        public string Param
        {
            get { return param; }
        }

        public void SetHeader(string name, string value)
        {
            // Dictionary.Add throws if the same header name is set twice on one request.
            mHeaders.Add(name, value);
        }

        private UnityWebRequest CreateUnityWebRequest(string url, string param)
        {
            Debug.Log("WWW req: " + url + " param:" + param);

            var www = new UnityWebRequest(url, "POST");
            // A null or empty param leaves no upload handler, so the POST is sent with no body.
            if (!string.IsNullOrEmpty(param))
            {
                byte[] bodyRaw = Encoding.UTF8.GetBytes(param);
                UploadHandlerRaw uploader = new UploadHandlerRaw(bodyRaw);
                uploader.contentType = "application/json; charset=UTF-8";
                www.uploadHandler = uploader;
            }
            www.downloadHandler = new DownloadHandlerBuffer();
            // UnityWebRequest reads this as seconds, and zero means no timeout.
            www.timeout = timeout;

            foreach (var item in mHeaders)
            {
                www.SetRequestHeader(item.Key, item.Value);
            }
            return www;
        }

        void OutputSendingUrl()
        {
            var sb = new System.Text.StringBuilder("sending url:");
            sb.Append(_sendingUrls.Count);
            sb.Append("\n");
            for (int k = 0; k < _sendingUrls.Count; ++k)
            {
                sb.Append("sending url ");
                sb.Append(k + 1);
                sb.Append(". ");
                sb.Append(_sendingUrls[k]);
                sb.Append("\n");
            }
            Debug.Log(sb);
        }

        void AddSendingUrl(string url)
        {
            _sendingUrls.Add(url);
            OutputSendingUrl();
        }

        void RemoveSendingUrl(string url)
        {
            _sendingUrls.Remove(url);
            OutputSendingUrl();
        }


        public IEnumerator DoRequest()
        {
            var www = CreateUnityWebRequest(url, param);
            www.chunkedTransfer = false;
            AddSendingUrl(url);

            yield return www.Send();
            RemoveSendingUrl(url);

            // Transport failures and HTTP error statuses both take this branch; the callback gets
            // only the error text, while the status code is only logged.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogErrorFormat("WWW {0} err: {1} {2}", url, www.error, www.responseCode);
                if (OnRequestResult != null)
                {
                    OnRequestResult(false, www.error);
                }
            }
            else
            {
                // The response is logged and delivered only when a callback was given.
                if (OnRequestResult != null)
                {
                    Debug.Log("WWW rsp: " + www.downloadHandler.text);
                    OnRequestResult(true, www.downloadHandler.text);
                }
            }
        }
    }
}
