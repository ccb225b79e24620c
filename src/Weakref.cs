/*
 * Gives plain MyObject instances the same registry as the Unity-object version, keyed by
 * GetHashCode instead of an instance ID, next to a few small helper types. WeakRef handles hold
 * only a key and an owner-category string. The copy constructor, Copy, SetObject and Clear add or
 * remove references on a shared count in a static table, and an entry is removed when its count
 * reaches zero. GetObject resolves the key through that table. WeakHashSet wraps a HashSet behind
 * Clear and Add, and KVPair is a key-value pair whose parts can be reassigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Empty class; WeakRef uses only its hash code and the reference itself.
/// </summary>
public class MyObject
{
}

/// <summary>
/// Forwards to an inner HashSet; Add returns false when the item is already present.
/// </summary>
public class WeakHashSet<T> 
{
    HashSet<T> set = new HashSet<T>();
    public void Clear()
    {
        set.Clear();
    }
    public bool Add(T item)
    {
        return set.Add(item);
    }
}

/// <summary>
/// Unlike KeyValuePair, both parts can be reassigned after construction.
/// </summary>
public class KVPair<TKey, TValue>
{
    TKey key;
    TValue value;

    public KVPair(TKey key, TValue value)
    {
        this.key = key;
        this.value = value;
    }

    public TKey Key
    {
        get { return this.key; }
        set { this.key = value; }
    }

    public TValue Value
    {
        get { return this.value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Calls ToString on both parts, so a null Key or Value throws.
    /// </summary>
    public override string ToString()
    {
        return Key.ToString() + ": " + Value.ToString();
    }
}

/// <summary>
/// Entry shared by all handles with the same hash key; count equals the sum of the owners tallies.
/// </summary>
public class WeakRefItem
{
    public int count;
    public Dictionary<string, int> owners = new Dictionary<string, int>();
    public MyObject obj;
}

public class WeakRef
{
    /// <summary>
    /// Static and keyed by GetHashCode, which MyObject does not override, so the key is the
    /// runtime's default object hash.
    /// </summary>
    private static Dictionary<int, WeakRefItem> referents = new Dictionary<int, WeakRefItem>();

    /// <summary>
    /// Zero means no object; IncRef and DecRef return at once while it is zero.
    /// </summary>
    int objID;
    /// <summary>
    /// Also the owner key in the entry's owners table, so it must not change between registering
    /// and releasing.
    /// </summary>
    string type;   // object's type

    public int ObjID { get { return objID; } }

    /// <summary>
    /// objID is zero here, so IncRef does nothing and the handle starts empty.
    /// </summary>
    public WeakRef()
    {
        IncRef();
    }
    /// <summary>
    /// IncRef gets no object here, so it only raises an existing entry's count, or adds an entry
    /// with obj left null.
    /// </summary>
    public WeakRef(WeakRef other)
    {
        objID = other.objID;
        type = other.type;
        IncRef();
    }
    /// <summary>
    /// DecRef runs before the reset because it needs the current objID and type to find the
    /// tallies.
    /// </summary>
    public void Clear()
    {
        DecRef();
        objID = 0;
        type = string.Empty;
    }

    /// <summary>
    /// Releases the old reference before taking other's; Copy(this) therefore ends with an empty
    /// handle.
    /// </summary>
    public WeakRef Copy(WeakRef other)
    {
        Clear();
        this.objID = other.objID;
        this.type = other.type;
        IncRef();
        return this;
    }

    /// <summary>
    /// Reports only that a key is held, not that an entry still exists.
    /// </summary>
    public bool IsAlive()
    {
        return objID != 0;
    }

    public bool Equal(WeakRef other)
    {
        return objID == other.objID;
    }

    public static bool Equal(WeakRef left, WeakRef right)
    {
        return left.Equal(right);
    }

    /// <summary>
    /// Any earlier reference is released before the new object is registered; passing null just
    /// empties the handle.
    /// </summary>
    public void SetObject(string type, MyObject obj)
    {
        if (objID != 0)
        {
            Clear();
        }
        if (obj != null)
        {
            objID = obj.GetHashCode();
            this.type = type;
            IncRef(obj);
        }
    }
    /// <summary>
    /// Null for an empty handle or after the entry was removed.
    /// </summary>
    public MyObject GetObject()
    {
        WeakRefItem item;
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
    /// obj must not be null; returns 0 when it has no entry.
    /// </summary>
    public static int GetRefCount(MyObject obj)
    {
        int instID = obj.GetHashCode();
        WeakRefItem item;
        if(referents.TryGetValue(instID, out item))
        {
            return item.count;
        }
        return 0;
    }
    #region implement childthreads
    /// <summary>
    /// Creates and adds the entry on first use; a passed object replaces the stored one.
    /// </summary>
    void IncRef(MyObject obj = null)
    {
        if (objID == 0)
            return;

        WeakRefItem item;
        if(referents.TryGetValue(objID, out item))
        {
            IncItem(item, obj, 1);
        }
        else
        {
            item = new WeakRefItem();
            IncItem(item, obj, 1);
            referents.Add(objID, item);
        }
    }
    /// <summary>
    /// Removes the entry once its total reaches zero.
    /// </summary>
    void DecRef()
    {
        if (objID == 0)
            return;

        WeakRefItem item;
        if(referents.TryGetValue(objID, out item))
        {
            DecItem(item, 1);
            if(item.count == 0)
            {
                referents.Remove(objID);
            }
        }
    }
    /// <summary>
    /// Raises the total and the tally for this handle's type together.
    /// </summary>
    void IncItem(WeakRefItem item, MyObject obj, int count)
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
    /// Does nothing if this handle's type has no tally in the entry.
    /// </summary>
    void DecItem(WeakRefItem item, int count)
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
    /// Removes the entry whatever its count, so remaining handles then get null.
    /// </summary>
    private static void ObjectReleased(MyObject obj)
    {
        if (referents.Count == 0)
        {
            return;
        }
        int instID = obj.GetHashCode();
        WeakRefItem item;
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
    /// Handles keep their keys, so IsAlive stays true while GetObject returns null.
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
        WeakRefItem item;
        if(referents.TryGetValue(objID, out item))
        {
            DebugItemReferents(item);
        }
        Debug.Log("}}}}} End " + type + " " + objID + " Referent");
    }

    public static void DebugObjectReferents()
    {
        Debug.Log("{{{{{{{{{{{{{{{{ WeakRef Begin Referents");
        var enumerator = referents.GetEnumerator();
        int instID = 0;
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current.Value;
            instID = enumerator.Current.Key;
            Debug.Log("===============> ObjID: " + instID + ", Count: " + item.count + ", Type: " + item.obj.GetType());
            DebugItemReferents(item);
        }
        Debug.Log("}}}}}}}}}}}}}}} WeakRef End Referents");
    }

    /// <summary>
    /// Categories whose tally is zero remain in the table but are not logged.
    /// </summary>
    private static void DebugItemReferents(WeakRefItem item)
    {
        var enumerator = item.owners.GetEnumerator();
        string cat = string.Empty;
        int count = 0;
        while (enumerator.MoveNext())
        {
            cat = enumerator.Current.Key;
            count = enumerator.Current.Value;
            if (count != 0)
            {
                Debug.Log("========: Ref by " + cat + ", Count: " + count);
            }
        }
    }
    #endregion
}
