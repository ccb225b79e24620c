// Stand-in for the Unity engine's Object (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// Base of everything the engine owns. A destroyed object compares equal to null and is false
    /// as a bool, as in Unity, although the C# reference stays alive.
    public class Object
    {
        static int s_nextId;

        [NonSerialized] internal int _instanceId;
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] string _name;

        public Object()
        {
            _instanceId = Interlocked.Increment(ref s_nextId);
        }

        public string name
        {
            get { return GetNameCore(); }
            set { SetNameCore(value); }
        }

        internal virtual string GetNameCore() { return _name ?? ""; }
        internal virtual void SetNameCore(string value) { _name = value; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return _instanceId; }

        public override int GetHashCode() { return _instanceId; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && !(other is null)) return false;
            return Compare(this, o);
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Compare(Object a, Object b)
        {
            bool aNull = a is null, bNull = b is null;
            if (aNull && bNull) return true;
            if (aNull) return b._destroyed;
            if (bNull) return a._destroyed;
            return ReferenceEquals(a, b);
        }

        public static implicit operator bool(Object exists) { return !(exists is null) && !exists._destroyed; }
        public static bool operator ==(Object x, Object y) { return Compare(x, y); }
        public static bool operator !=(Object x, Object y) { return !Compare(x, y); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            return ObjectCloner.Instantiate(original, parent, worldSpace, position, rotation);
        }

        /// Copy of a plain asset (not a GameObject or component): serialized fields copied, "(Clone)" added.
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceId = Interlocked.Increment(ref s_nextId);
            copy._destroyed = false;
            copy._name = (_name ?? "") + "(Clone)";
            ObjectCloner.DeepenAssetCopy(this, copy);
            return copy;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so any object that still exists is
        /// destroyed at once, assets included. Unity instead refuses to destroy an asset unless
        /// this flag is true, and logs an error.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!obj) return;
            PlayerLoop.DestroyNow(obj);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        /// Marks a non-scene object destroyed; GameObject and Component override this with the lifecycle.
        internal virtual void DestroyCore() { _destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c) go = c.gameObject;
            if (!go) return;
            if (!(go.transform.parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._dontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in PlayerLoop.FindObjects(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in PlayerLoop.FindObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(PlayerLoop.FindObjects(type)).ToArray();
        }
    }
}

namespace UnityEngine
{
    /// How an object is hidden or kept from saving (editor-only meaning; stored, no effect here).
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
