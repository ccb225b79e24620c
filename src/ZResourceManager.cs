/*
 * Loads assets by path through ZResourceManagerEx. For synchronous loads it falls back to
 * Resources.Load when that loader has no sync helper. The other members build name strings: a
 * search filter and a file extension chosen by asset type, and a house bundle name for a room.
 */
using System.Collections.Generic ;
using UnityEngine ;
using UnityEngine.SceneManagement ;

public class ZResourceManager : Singleton<ZResourceManager> {

    const string kLocalRoot = "Assets/";
    const string kLocalPath = "Assets/Resource/";

    public T CreateSync<T>(string pathName, bool needInstantiate = false) where T : UnityEngine.Object
    {
        // A null or empty path returns null without touching any loader.
        if (string.IsNullOrEmpty(pathName))
        {
            return null;
        }

        if (SingletonNew<ZResourceManagerEx>.Instance.ResourceLoader.LoadSyncResourceHelper == null)
        {
            Debug.LogWarning("use Editor!!!!!!");
            T t = Resources.Load<T>(pathName);

            // A missing asset stays null and is returned as null; only an asset that was found is
            // instantiated when asked.
            if (null != t)
            {
                if (needInstantiate)
                {
                    t = GameObject.Instantiate(t) as T;
                }
            }

            return t;
        }

        return SingletonNew<ZResourceManagerEx>.Instance.LoadAssetSync<T>(pathName, needInstantiate);
    }

    public void CreateAsync<T>(string pathName, bool needInstantiate, System.Action<T> callback) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(pathName))
        {
            // With an empty path, the callback runs at once with null, before this method returns.
            callback(null);
            return;
        }

        Debug.LogFormat("Create resource async: {0}", pathName);
        SingletonNew<ZResourceManagerEx>.Instance.LoadAsset<T>(pathName, needInstantiate, callback);
    }

    private static void LoadByEditor<T>(string path, string resName, Dictionary<string, UnityEngine.Object> assetObjects,
                                    bool needInstantiate, System.Action<T> callback, System.Action<float> callbackProgress = null) where T : UnityEngine.Object
    {
        T t = Resources.Load<T>(path);

        if (needInstantiate)
        {
            T obj = GameObject.Instantiate(t) as T;

            // Only an instantiated result is cached, and it is stored as the asset that was not
            // instantiated. Dictionary.Add throws on a duplicate resName, and by then the callback
            // has already run.
            if (null != obj)
            {
                callback(obj);
                if (null != assetObjects)
                {
                    assetObjects.Add(resName, t);
                }
            }
        }
        else
        {
            callback(t);
        }
    }
    private static string GetTypeFilter<T>(string name)
    {
        // Appends a " t:Type" filter to the name; types not listed here get the name alone.
        if (typeof(T) == typeof(Texture2D))
        {
            return name + " t:texture2D";
        }
        if (typeof(T) == typeof(Sprite))
        {
            return name + " t:Sprite";
        }
        else if (typeof(T) == typeof(Material))
        {
            return name + " t:texture2D";
        }
        else if (typeof(T) == typeof(UnityEngine.Video.VideoClip))
        {
            return name + " t:VideoClip";
        }
        else if (typeof(T) == typeof(GameObject))
        {
            return name + " t:prefab";
        }

        return name;
    }

    private string GetTypeSuffix<T>(string name) 
    {
        // For example, "Door" as a GameObject becomes "Door.prefab"; types other than Material and
        // GameObject keep the name unchanged.
        if (typeof(T) == typeof(Material))
        {
            return name + ".mat";
        }
        else if (typeof(T) == typeof(GameObject))
        {
            return name + ".prefab";
        }

        return name;
    }

    public string GetRoomHouseABName(ZTableRoom.Entry entry)
    {
        // Returns "house_" plus the house Id, so Id 12 gives "house_12". Returns null when no
        // house holds the room.
        ZTableHouse.Entry entryHouse = FennoDorTableTools.FindHouseForRoom(entry.Id);
        if(entryHouse != null)
        {
            return "house_" + entryHouse.Id;
        }
        return null;
    }
}
