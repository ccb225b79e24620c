/*
 * Frees loaded resources: unloads asset bundles and asynchronously unloads unused assets,
 * optionally following up with a garbage collection once Unity finishes.
 */
using UnityEngine;
using System;

public class ZResourceHelper : ZResourceHelperBase
{
    AsyncOperation m_AsyncOperation = null;
    bool m_PerformGCCollect = false;

    public override void Release(object objectToRelease, bool unloadAllLoadedObjects = true)
    {
        AssetBundle ab = objectToRelease as AssetBundle;
        if (ab != null)
        {
            ab.Unload(unloadAllLoadedObjects);
        }
    }

    public override void UnloadUnusedAssets(bool isGc = true)
    {
        m_PerformGCCollect = isGc;
        // While an unload is in flight, another call starts nothing new but still overwrites the
        // collection flag.
        if (m_AsyncOperation == null)
        {
            m_AsyncOperation = Resources.UnloadUnusedAssets();
        }
    }

    private void Update()
    {
        // Unity calls Update each frame, polling the operation until it is done.
        if (m_AsyncOperation != null && m_AsyncOperation.isDone)
        {
            m_AsyncOperation = null;
            if (m_PerformGCCollect)
            {
                Debug.Log("GC.Collect...");
                m_PerformGCCollect = false;
                GC.Collect();
            }
        }
    }
}
