/*
 * Manages named effect objects in two maps of lists: fxLive holds playing effects and fxDie holds
 * finished ones kept for reuse. PlayFxASync takes an instance from fxDie, or loads the asset with
 * Resources.LoadAsync and instantiates it once loaded. It then registers the effect as live,
 * parents it, runs the callback and plays it. Update moves each live effect whose IsDie is true
 * back into fxDie, so an effect can be reused only after an Update has seen it finish. DestroyFX
 * only removes an effect from both maps.
 */
using System.Collections ;
using System.Collections.Generic ;
using UnityEngine ;

public class ZFXManager : Singleton<ZFXManager> {

    Dictionary<string, List<ZFxObject>> fxLive = new Dictionary<string, List<ZFxObject>>();
    Dictionary<string, List<ZFxObject>> fxDie = new Dictionary<string, List<ZFxObject>>();

    /// <summary>
    /// This is a coroutine, so it runs only when started with StartCoroutine, as PlayAsync does. A
    /// pooled effect is taken from the head of its list and played on the first pass without
    /// waiting; a load request is instead polled once per frame.
    /// </summary>
    public IEnumerator PlayFxASync(string fxName, bool loop = false, Transform parent = null, System.Action<ZFxObject> callback = null)
    {
        ZFxObject fx = null;
        ResourceRequest request = null;
        List<ZFxObject> fxList;

        if (fxDie.TryGetValue(fxName, out fxList))
        {
            if(fxList.Count > 0)
            {
                fx = fxList[0];
                fxList.RemoveAt(0);
            }
            else
            {
                request = LoadFx(fxName);
            }
        }else
        {
            fxList = new List<ZFxObject>();
            fxDie.Add(fxName, fxList);
            request = LoadFx(fxName);
        }

        // When LoadFx returns null, neither branch has an effect, so nothing plays and the
        // coroutine ends.
        if (request != null || fx != null)
        {
            while (true)
            {
                if (request != null && request.isDone)
                {
                    GameObject go = (GameObject)Instantiate(request.asset);
                    fx = GameUtils.GetOrAddComponent<ZFxObject>(go);
                    fx.Init(fxName, this.transform);
                }

                if (fx != null)
                {
                    if (fxLive.ContainsKey(fxName))
                    {
                        fxLive[fxName].Add(fx);
                    }
                    else
                    {
                        // Reassigning the local fxList here does not change the list already
                        // stored in fxDie for this name.
                        fxList = new List<ZFxObject>();
                        fxList.Add(fx);
                        fxLive.Add(fxName, fxList);
                    }

                    if (parent != null)
                    {
                        // With a parent, these two lines override the world position kept by
                        // SetParent and put the effect at the parent's origin at unit scale.
                        fx.transform.SetParent(parent, true);
                        fx.transform.localPosition = Vector3.zero;
                        fx.transform.localScale = Vector3.one;
                    }

                    if (callback != null)
                    {
                        callback(fx);
                    }
                    fx.Play(loop);

                    break;
                }

                yield return null;
            }
        }
    }

    public void PlayAsync(string fxName, bool loop = false, Transform parent = null, System.Action<ZFxObject> callback = null)
    {
        StartCoroutine(PlayFxASync(fxName, loop, parent, callback));
    }

    public void Play(string fxName, bool loop = false, Transform parent = null, System.Action<ZFxObject> callback = null)
    {
    }

    private ResourceRequest LoadFx(string name)
    {
        ResourceRequest resourceRequest = Resources.LoadAsync(name);

        if (resourceRequest != null)
        {
            return resourceRequest;
        }

        Debug.LogError("can't load fx named " + name);

        return null;
    }

    /// <summary>
    /// Appends a finished effect to the reuse list for its name, creating the list the first time;
    /// Update calls this.
    /// </summary>
    private void RecycleFx(ZFxObject fx)
    {
        string fxName = fx.Name();

        if (fxDie.ContainsKey(fxName))
        {
            fxDie[fxName].Add(fx);
        }
        else
        {
            List<ZFxObject> list = new List<ZFxObject>();
            list.Add(fx);
            fxDie.Add(fxName, list);
        }
    }

    /// <summary>
    /// Removes every occurrence of the effect from both the live and the reuse lists; the
    /// GameObject itself is left in place.
    /// </summary>
    public void DestroyFX(ZFxObject fx)
    {
        if (fxLive.ContainsKey(fx.Name()))
        {
            List<ZFxObject> list = fxLive[fx.Name()];

            for (int i = list.Count - 1; i >= 0; --i)
            {
                if (list[i] == fx)
                {
                    list.RemoveAt(i);
                }
            }
        }
        
        if(fxDie.ContainsKey(fx.Name()))
        {
            List<ZFxObject> list = fxDie[fx.Name()];
            
            for (int i = list.Count - 1; i >= 0; --i)
            {
                if (list[i] == fx)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (fxLive == null)
            return ;
        
        if (fxLive.Count <= 0)
            return ;

        //遍历fxLive字典里面所有list，list有删除操作，必须倒序遍历
        Dictionary< string, List<ZFxObject> >.Enumerator enumerator = fxLive.GetEnumerator();

        // RecycleFx changes only fxDie and the inner lists, never the fxLive dictionary, so this
        // enumerator stays valid throughout the loop.
        while(enumerator.MoveNext())
        {
            List<ZFxObject> objList = enumerator.Current.Value;

            if (objList.Count <= 0)
            {
                continue;
            }

            for(int i = objList.Count - 1; i >= 0; i--)
            {
                ZFxObject fx = objList[i];
                
                // Unity compares a destroyed component as equal to null; such entries are dropped
                // without being recycled.
                if (fx == null)
                {
                    objList.RemoveAt(i);
                    continue;
                }

                if (fx.IsDie())
                {
                    objList.RemoveAt(i);
                    RecycleFx(fx);
                }
            }
        }
    }
}
