/*
 * Loads one asset bundle from the OTA server with WWW, going through Unity's cache when a valid
 * hash is known and fetching uncached otherwise. Load moves the state from INIT or ERROR to
 * LOADING, then to DONE or ERROR depending on the request's error text. Unload releases the bundle
 * and the request and returns to INIT, so Load can run again.
 */
using System;
using System.Collections;
using UnityEngine;

public class ZRemoteAsset : IAssetLoader {
	/// <summary>
	/// INIT until Load starts, LOADING during the request, then DONE or ERROR; Unload sets INIT
	/// again.
	/// </summary>
	private ZAssetLoader.DownloadState state;
	private WWW www;
	private string name;
	private string url;
	private Hash128 hash;

	public ZRemoteAsset(string name)
    {
        Init(name);
    }

	public ZRemoteAsset(string name, Hash128 hash)
    {
        Init(name);
        this.hash = hash;
    }

	/// <summary>
	/// Init has already built a URL from the name; the given url replaces it.
	/// </summary>
	public ZRemoteAsset(string name, string url, Hash128 hash)
	{
		Init(name);
        this.url = url;
        this.hash = hash;
	}

    public String Name {
		get {
            return name;
		}
	}

    private void Init(string name)
    {
        this.name = name;
        // Clears hash before the constructors that take one assign it, so the name-only
        // constructor leaves an invalid hash and loads uncached.
        hash = default(Hash128);
        InitUrl(name);
        state = ZAssetLoader.DownloadState.INIT;
    }

    public Boolean LoadSync()
    {
        return false;
    }

	public IEnumerator Load()
	{
		bool started = false;
		// Only INIT or ERROR start a request; a call in LOADING or DONE falls through to the
		// isDone check on the existing request.
		if (state == ZAssetLoader.DownloadState.INIT || state == ZAssetLoader.DownloadState.ERROR)
		{
            if(hash.isValid)
            {
                Debug.LogFormat("OTA >> WWW.LoadFromCacheOrDownload: {0}, hash: {1}", url, hash);
                www = WWW.LoadFromCacheOrDownload(url, hash);
            }
            else
            {
                Debug.LogFormat("OTA >> WWW: {0}, hash: {1}", url, hash);
                // Without a valid hash the bundle is fetched fresh, and cached versions under this
                // name are deleted first.
                Caching.ClearAllCachedVersions(name);
                www = new WWW(url);
            }
            state = ZAssetLoader.DownloadState.LOADING;
            started = true;
			// Yielding the WWW waits until the request finishes before its result is read.
			yield return www;
		}

        if (www.isDone)
        {
            if(String.IsNullOrEmpty(www.error))
            {
                state = ZAssetLoader.DownloadState.DONE;
            }
            else
            {
                state = ZAssetLoader.DownloadState.ERROR;
            }
        }
        else if (started)
        {
            // Reached only by a call that began a request still not done; a call that started
            // nothing leaves the state alone.
            state = ZAssetLoader.DownloadState.ERROR;
        }
	}

    /// <summary>
    /// Server S, version V and bundle b give S/V/android/b.
    /// </summary>
    private void InitUrl(string name)
    {
        url = string.Format("{0}/{1}/{2}/{3}",
                                ZOTAConfig.OTAServer,
                                ZOTAConfig.OTAVersion,
                                "android",
                                name);
    }

    public bool IsReady()
    {
        return state == ZAssetLoader.DownloadState.DONE;
    }

    public bool IsError()
    {
        return state == ZAssetLoader.DownloadState.ERROR;
    }

    public bool IsLoading()
    {
        return state == ZAssetLoader.DownloadState.LOADING;
    }

    /// <summary>
    /// Reads through www, so it needs Load to have started and not to have been followed by Unload.
    /// </summary>
    public AssetBundle AssetBundle {
        get {
            return www.assetBundle;
        }
    }

    public float Process {
        get {
            return www == null ? 0f : www.progress;
        }
    }

    /// <summary>
    /// With an invalid hash the asset never counts as cached, so NeedDownload stays true until a
    /// load succeeds.
    /// </summary>
    public bool HasLocalCache()
    {
        if (hash.isValid)
        {
            var ret = Caching.IsVersionCached(url, hash);
            return ret;
        }

        return false;
    }

    /// <summary>
    /// Unloads the bundle only after a successful finished request, disposes the request in any
    /// case and resets to INIT. The next Load then downloads again or reads the cache.
    /// </summary>
    public void Unload(bool unloadAllLoadedObjects = false)
    {
        if (www != null)
        {
            if (www.isDone && String.IsNullOrEmpty(www.error) && www.assetBundle != null)
            {
                www.assetBundle.Unload(unloadAllLoadedObjects);
            }
            www.Dispose();
            www = null;
        }
        state = ZAssetLoader.DownloadState.INIT;
    }

    public Boolean NeedDownload()
    {
        if (state == ZAssetLoader.DownloadState.DONE) return false;
        return !HasLocalCache();
    }
}
