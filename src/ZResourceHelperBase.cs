/*
 * Abstract component contract for releasing loaded objects and unloading unused assets.
 */
using UnityEngine;

public abstract class ZResourceHelperBase : MonoBehaviour, IResourceHelper
{
    public abstract void Release(object objectToRelease, bool unloadAllLoadedObjects = true);

    public abstract void UnloadUnusedAssets(bool isGc = true);
}
