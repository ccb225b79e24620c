/*
 * A MonoBehaviour extension that posts a JSON string on the owner's coroutine and passes the
 * status code and response text to a callback. The callback runs for any completed request,
 * including failed ones, so callers must check the code themselves.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public static class ZHttpClient
{
    public static void HttpPost(this MonoBehaviour owner, string url, string jsonData, Action<long, string> callback)
    {
        if (callback == null)
        {
            // Without a callback, no request is sent at all.
            return;
        }
        // The coroutine belongs to the owner, so destroying the owner stops it with no callback.
        owner.StartCoroutine(Post(url, jsonData, callback));
    }

    static IEnumerator Post(string url, string jsonData, Action<long, string> callback)
    {
        var request = new UnityWebRequest(url, "POST");
        byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(jsonData);
        request.uploadHandler = new UploadHandlerRaw(postBytes);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.Send();
        MaybeCallback(request, callback);
    }

    static void MaybeCallback(UnityWebRequest request, Action<long, string> callback)
    {
        string data = request.downloadHandler.text;
        if (callback != null)
        {
            callback(request.responseCode, data);
        }
    }
}
