// Stand-in for the Unity engine's GameObject (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A node of the scene: a Transform plus components, active or not.
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _isTemplate;        // root of a loaded prefab: outside the scene, never awake
        [NonSerialized] internal bool _dontDestroyOnLoad;
        [NonSerialized] internal bool _inScene;           // listed among the scene's root objects or below one
        [NonSerialized] string _tag = "Untagged";
        [NonSerialized] int _layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = false;
            if (components != null)
                foreach (Type t in components)
                    if (t != null && ComponentRules.NeedsRectTransform(t)) rect = true;
            AttachTransform(rect ? new RectTransform() : new Transform());
            PlayerLoop.AddRoot(this);
            if (components != null)
                foreach (Type t in components)
                    if (t != null && t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        /// A GameObject outside the scene, used by the prefab loader and Instantiate before placing it.
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            AttachTransform(rectTransform ? new RectTransform() : new Transform());
        }

        void AttachTransform(Transform t)
        {
            t._gameObject = this;
            _transform = t;
            _components.Insert(0, t);
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return _tag; }
            // Any string is stored here and null becomes "Untagged". Unity instead throws a
            // UnityException when the tag is not defined in the project's tag list.
            set { _tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag) { return _tag == tag; }

        public int layer
        {
            get { return _layer; }
            // Any int is kept as the layer. Unity accepts only 0 to 31 and logs an error for a
            // value outside that range.
            set { _layer = value; }
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                GameObject g = this;
                while (true)
                {
                    if (!g._activeSelf || g._isTemplate || g._destroyed) return false;
                    Transform p = g._transform._parent;
                    if (p is null) return g._inScene;
                    g = p._gameObject;
                }
            }
        }

        /// Active for component lookups: itself and its parents activeSelf (a prefab template counts as a scene would).
        internal bool ActiveForLookup()
        {
            for (Transform t = _transform; !(t is null); t = t._parent)
                if (!t._gameObject._activeSelf) return false;
            return true;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) PlayerLoop.ActivateTree(this);
            else if (was && !now) PlayerLoop.DeactivateTree(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType is null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (_destroyed) return null;
            Component c = AttachNew(componentType);
            if (c is Behaviour b && activeInHierarchy) PlayerLoop.ActivateBehaviour(b);
            return c;
        }

        /// Adds a component without lifecycle calls (the caller runs them): required components first,
        /// a RectTransform replaces the Transform, a second DisallowMultipleComponent is refused.
        internal Component AttachNew(Type componentType)
        {
            if (componentType == typeof(Transform)) return _transform;
            if (componentType == typeof(RectTransform)) return EnsureRectTransform();
            if (ComponentRules.DisallowsMultiple(componentType, out Type disallowing) && !(GetComponent(disallowing) is null))
            {
                Debug.LogWarning("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (Type req in ComponentRules.Required(componentType))
            {
                if (req == typeof(RectTransform)) EnsureRectTransform();
                else if (GetComponent(req) is null)
                {
                    Component added = AddComponent(req);
                    if (added is null) Debug.LogWarning("Required component " + req.Name + " could not be added to " + name);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        internal RectTransform EnsureRectTransform()
        {
            RectTransform rt = _transform as RectTransform;
            if (!(rt is null)) return rt;
            rt = new RectTransform();
            rt._gameObject = this;
            _transform.MoveStateTo(rt);
            _transform._destroyed = true;
            _components[0] = rt;
            _transform = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in _components)
                if (c is T t) results.Add(t);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !ActiveForLookup()) return null;
            Component own = GetComponent(type);
            if (!(own is null)) return own;
            foreach (Transform child in _transform._children.ToArray())
            {
                GameObject g = child._gameObject;
                if (!includeInactive && !g._activeSelf) continue;
                Component found = g.GetComponentInChildren(type, includeInactive);
                if (!(found is null)) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (Component c in CollectInChildren(typeof(T), includeInactive)) results.Add((T)(object)c);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return CollectInChildren(type, includeInactive).ToArray();
        }

        List<Component> CollectInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            if (includeInactive || ActiveForLookup()) Collect(this, type, includeInactive, list);
            return list;
        }

        static void Collect(GameObject g, Type type, bool includeInactive, List<Component> list)
        {
            foreach (Component c in g._components)
                if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in g._transform._children)
                if (includeInactive || child._gameObject._activeSelf) Collect(child._gameObject, type, includeInactive, list);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = _transform; !(t is null); t = t._parent)
            {
                GameObject g = t._gameObject;
                if (!g.ActiveForLookup()) continue;
                Component c = g.GetComponent(type);
                if (!(c is null)) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = _transform; !(t is null); t = t._parent)
            {
                GameObject g = t._gameObject;
                if (!includeInactive && !g.ActiveForLookup()) continue;
                foreach (Component c in g._components)
                    if (c is T x) list.Add(x);
            }
            return list.ToArray();
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name is null) return null;
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject g in PlayerLoop.SceneObjects(false))
            {
                if (g.name != first) continue;
                if (rooted && !(g._transform._parent is null)) continue;
                if (slash < 0) return g;
                Transform t = g._transform.Find(path.Substring(slash + 1));
                if (!(t is null) && t._gameObject.activeInHierarchy) return t._gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here, so the method gives null. Unity
            // throws a UnityException for an undefined tag.
            foreach (GameObject g in PlayerLoop.SceneObjects(false))
                if (g._tag == tag) return g;
            return null;
        }

        internal override void DestroyCore() { PlayerLoop.DestroyGameObject(this); }
    }
}
