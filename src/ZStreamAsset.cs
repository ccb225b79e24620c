/*
 * Loads one asset bundle from the application's streaming assets folder, either asynchronously
 * with Load or at once with LoadSync. Both run only from INIT or ERROR, so a loaded bundle is not
 * read twice, and Unload returns the loader to INIT.
 */
using System;
using System.Collections;
using UnityEngine;

public class ZStreamAsset : IAssetLoader {
	private ZAssetLoader.DownloadState state;
	private String name;
	private String path;
	private AssetBundle bundle;
	private AssetBundleCreateRequest _request;
	
	public ZStreamAsset(string name) {
		this.name = name;
		state = ZAssetLoader.DownloadState.INIT;
		// The streaming assets folder joined with the bundle name; name b gives <streaming
		// assets>/b.
		path = System.IO.Path.Combine(Application.streamingAssetsPath, this.name);
	}

	public String Name {
		get {
            return name;
		}
	}

    /// <summary>
    /// Loads within the call. The state ends DONE whatever LoadFromFile returned and the result is
    /// always true, so a ready state alone does not promise a bundle.
    /// </summary>
    public Boolean LoadSync()
    {
        if (state == ZAssetLoader.DownloadState.INIT || state == ZAssetLoader.DownloadState.ERROR)
		{
            state = ZAssetLoader.DownloadState.LOADING;
			bundle = AssetBundle.LoadFromFile(path);
            state = ZAssetLoader.DownloadState.DONE;
		}

        return true;
    }

	public IEnumerator Load()
	{
        if (state == ZAssetLoader.DownloadState.INIT || state == ZAssetLoader.DownloadState.ERROR)
		{
			state = ZAssetLoader.DownloadState.LOADING;
            _request = AssetBundle.LoadFromFileAsync(path);
			yield return _request;

            // The yielded request has finished here, so DONE follows even when assetBundle is
            // null; LoadBaseAssets therefore checks AssetBundle as well.
            if (_request.isDone)
            {
                bundle = _request.assetBundle;
                state = ZAssetLoader.DownloadState.DONE;
            }
            else
            {
                state = ZAssetLoader.DownloadState.ERROR;
            }
		}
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

    public AssetBundle AssetBundle {
        get {
            return bundle;
        }
    }

    public float Process {
        get {
            return _request == null ? 0f : _request.progress;
        }
    }

    public void Unload(bool unloadAllLoadedObjects = false)
    {
		// Unity object truthiness, so a destroyed bundle counts as absent. The state returns to
		// INIT only when a bundle was present.
		if (bundle)
		{
            bundle.Unload(unloadAllLoadedObjects);
            bundle = null;
            state = ZAssetLoader.DownloadState.INIT;
		}
    }

    public Boolean NeedDownload()
    {
        return false;
    }
}
