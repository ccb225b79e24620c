/*
 * Tracks one current URL out of a fixed candidate list and remembers it in PlayerPrefs under the
 * given key: Load restores it, Next moves it to the next list entry and wraps around while firing
 * the callback, and Save stores it.
 */
using UnityEngine;
using System;

public class URLList {
    string key;
    string url;
    string[] urls;
    System.Action<string> onChanged;
    public URLList(string key, string[] urls, System.Action<string> cb=null) {
        this.key = key;
        this.urls = urls;
        this.onChanged = cb;
        if (this.urls.Length > 0) {
            url = this.urls [0];
        }
    }

    public string Url {
        get { return url; }
    }


    public int RetryCount {
        // One try per entry, but never fewer than one: three URLs give 3, while an empty or
        // single-entry list gives 1.
        get { return urls.Length <= 1 ? 1 : urls.Length; }
    }


    /// <summary>
    /// A cached URL is used as it is, also one that is not in the list.
    /// </summary>
    public void Load() {
        var cache = PlayerPrefs.GetString (key);
        if (!string.IsNullOrEmpty (cache)) {
            url = cache;
        }
    }

    public void Save() {

        if (!string.IsNullOrEmpty(url)) {
            PlayerPrefs.SetString (key, url);
        }
    }

    public bool Next() {
        if (urls.Length <= 1)
            return false;

        // 找到当前位置 并且转换到下一个
        int idx = Array.IndexOf (urls, url);
        // A cached URL that is not in the list cannot be advanced, so the rotation stops here.
        if (idx == -1)
            return false;
        idx++;

        if (idx >= urls.Length)
            idx = 0;

        url = urls [idx];
        if (onChanged != null) {
            onChanged(url);
        }
        return true;
    }
}
