/*
 * Keeps a static registry of Unity objects keyed by instance ID. Each WeakRefUnity handle holds
 * only an ID and an owner-category string, and adds to or takes from a count on the shared entry.
 * SetObject registers an object and adds a reference; the copy constructor and Copy add a
 * reference; Clear removes one. An entry leaves the registry when its count reaches zero.
 * GetObject resolves the ID through the registry, so it returns null once the entry is gone. Each
 * entry also splits its count by owner category for the debug logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entry shared by every handle with the same instance ID. count is the sum of the owners tallies,
/// one tally per handle type string. obj is stored only when a handle passes it in through
/// SetObject.
/// </summary>
public class WeakRefUnityItem
{
    public int count;
    public Dictionary<string, int> owners = new Dictionary<string, int>();
    public UnityEngine.Object obj;
}

public class WeakRefUnity
{
    /// <summary>
    /// Static, so shared by all handles; handles to the same object meet in one entry because the
    /// key is GetInstanceID.
    /// </summary>
    private static Dictionary<int, WeakRefUnityItem> referents = new Dictionary<int, WeakRefUnityItem>();

    /// <summary>
    /// Zero means no object; IncRef and DecRef do nothing while it is zero.
    /// </summary>
    int objID;
    /// <summary>
    /// Also the owner key in the entry's owners table, so it must match at release what it was at
    /// registration.
    /// </summary>
    string type;   // object's type

    public int ObjID { get { return objID; } }

    /// <summary>
    /// objID is zero here, so IncRef returns at once and the handle starts empty.
    /// </summary>
    public WeakRefUnity()
    {
        IncRef();
    }
    /// <summary>
    /// No object is passed to IncRef, so this only raises the count of an existing entry, or adds
    /// an entry whose obj stays null.
    /// </summary>
    public WeakRefUnity(WeakRefUnity other)
    {
        objID = other.objID;
        type = other.type;
        IncRef();
    }
    /// <summary>
    /// DecRef must run before objID and type are reset, because it finds the entry by objID and the
    /// owner tally by type.
    /// </summary>
    public void Clear()
    {
        DecRef();
        objID = 0;
        type = string.Empty;
    }

    /// <summary>
    /// Releases this handle's reference first, then takes other's ID and type and adds a reference.
    /// Copy(this) leaves the handle empty, because Clear zeroes objID before it is read back.
    /// </summary>
    public WeakRefUnity Copy(WeakRefUnity other)
    {
        Clear();
        this.objID = other.objID;
        this.type = other.type;
        IncRef();
        return this;
    }

    /// <summary>
    /// True whenever an ID is held; it does not check that the entry or the Unity object still
    /// exists.
    /// </summary>
    public bool IsAlive()
    {
        return objID != 0;
    }

    /// <summary>
    /// Compares IDs only, so two empty handles are equal.
    /// </summary>
    public bool Equal(WeakRefUnity other)
    {
        return objID == other.objID;
    }

    public static bool Equal(WeakRefUnity left, WeakRefUnity right)
    {
        return left.Equal(right);
    }

    /// <summary>
    /// Example: two handles set to one object with types "ui" and "scene" give one entry with count
    /// 2 and owners ui=1, scene=1. A null obj leaves the handle empty.
    /// </summary>
    public void SetObject(string type, UnityEngine.Object obj)
    {
        if (objID != 0)
        {
            Clear();
        }
        if (obj != null)
        {
            objID = obj.GetInstanceID();
            this.type = type;
            // Storing obj overwrites any object kept earlier for that ID.
            IncRef(obj);
        }
    }
    /// <summary>
    /// Returns null for an empty handle, or once the entry has been removed by DecRef,
    /// ObjectReleased or ClearAll.
    /// </summary>
    public UnityEngine.Object GetObject()
    {
        WeakRefUnityItem item;
        if(referents.TryGetValue(objID, out item))
        {
            return item.obj;
        }
        return null;
    }
    public T GetObject<T>() where T: class
    {
        return GetObject() as T;
    }

    /// <summary>
    /// Calls GetInstanceID on obj, so obj must not be null; returns 0 when obj has no entry.
    /// </summary>
    public static int GetRefCount(UnityEngine.Object obj)
    {
        int instID = obj.GetInstanceID();
        WeakRefUnityItem item;
        if(referents.TryGetValue(instID, out item))
        {
            return item.count;
        }
        return 0;
    }
    #region implement childthreads
    void IncRef(UnityEngine.Object obj = null)
    {
        if (objID == 0)
            return;

        WeakRefUnityItem item;
        if(referents.TryGetValue(objID, out item))
        {
            IncItem(item, obj, 1);
        }
        else
        {
            item = new WeakRefUnityItem();
            IncItem(item, obj, 1);
            referents.Add(objID, item);
        }
    }
    /// <summary>
    /// When the total falls to zero the entry is removed, which also drops the registry's reference
    /// to the Unity object.
    /// </summary>
    void DecRef()
    {
        if (objID == 0)
            return;

        WeakRefUnityItem item;
        if(referents.TryGetValue(objID, out item))
        {
            DecItem(item, 1);
            if(item.count == 0)
            {
                referents.Remove(objID);
            }
        }
    }
    void IncItem(WeakRefUnityItem item, UnityEngine.Object obj, int count)
    {
        item.count += count;
        if (obj != null)
            item.obj = obj;
        int c;
        string key = type;
        if (item.owners.TryGetValue(key, out c))
        {
            item.owners[key] = c + count;
        }
        else
        {
            item.owners.Add(key, count);
        }
    }
    /// <summary>
    /// Decrements only when this handle's type key exists; otherwise neither count changes.
    /// </summary>
    void DecItem(WeakRefUnityItem item, int count)
    {
        int c;
        string key = type;
        if(item.owners.TryGetValue(key, out c))
        {
            item.count -= count;
            item.owners[key] = c - count;
        }
    }

    /// <summary>
    /// Returns the shared entry itself, so changes made through it affect every handle on that ID.
    /// </summary>
    public static WeakRefUnityItem GetItem(int instID)
    {
        WeakRefUnityItem item;
        referents.TryGetValue(instID, out item);
        return item;    // may be null
    }

    /// <summary>
    /// Drops the entry whatever its count; handles still holding the ID then get null from
    /// GetObject.
    /// </summary>
    private static void ObjectReleased(UnityEngine.Object obj)
    {
        if (referents.Count == 0)
        {
            return;
        }
        int instID = obj.GetInstanceID();
        WeakRefUnityItem item;
        if(referents.TryGetValue(instID, out item))
        {
            referents.Remove(instID);
        }
        else
        {
            return;
        }
    }
    #endregion

    /// <summary>
    /// Existing handles keep their IDs, so IsAlive stays true while GetObject returns null.
    /// </summary>
    public static void ClearAll()
    {
        foreach(var p in referents)
        {
            p.Value.obj = null;
        }
        referents.Clear();
    }
    #region Debug
    public void Print()
    {
        Debug.Log("{{{{{ Begin " + type + " " + objID  + " Referent");
        WeakRefUnityItem item;
        if(referents.TryGetValue(objID, out item))
        {
            DebugItemReferents(item);
        }
        Debug.Log("}}}}} End " + type + " " + objID + " Referent");
    }

    public static void DebugObjectReferents()
    {
        Debug.Log("{{{{{{{{{{{{{{{{ WeakRefUnity Begin Referents");
        var enumerator = referents.GetEnumerator();
        int instID = 0;
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current.Value;
            instID = enumerator.Current.Key;
            // Unity's overloaded == also treats destroyed objects as null, so those entries are
            // logged without type or name.
            if (item.obj == null)
            {
                Debug.Log("===============> ObjID: " + instID + ", Count: " + item.count);
            }
            else
            {
                Debug.Log("===============> ObjID: " + instID + ", Count: " + item.count + ", Type: " + item.obj.GetType() + ", name: " + item.obj.name);
            }
            DebugItemReferents(item);
        }
        Debug.Log("}}}}}}}}}}}}}}} WeakRefUnity End Referents");
    }

    private static void DebugItemReferents(WeakRefUnityItem item)
    {
        var enumerator = item.owners.GetEnumerator();
        string cat = string.Empty;
        int count = 0;
        while (enumerator.MoveNext())
        {
            cat = enumerator.Current.Key;
            count = enumerator.Current.Value;
            // Owner tallies that have fallen to zero stay in the table but are skipped here.
            if (count != 0)
            {
                Debug.Log("========: Ref by " + cat + ", Count: " + count);
            }
        }
    }
    #endregion
}
