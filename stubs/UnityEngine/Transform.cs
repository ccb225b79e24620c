// Stand-in for the Unity engine's Transform (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// Position, rotation and scale of a GameObject, and its place among parent and children.
    /// World values are composed through the parents (rotation and scale included).
    public class Transform : Component, IEnumerable
    {
        internal Vector3 _localPosition = Vector3.zero;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        [NonSerialized] bool _hasChanged = true;

        protected internal Transform() { }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); _hasChanged = true; }
        }

        internal virtual Vector3 GetLocalPosition() { return _localPosition; }
        internal virtual void SetLocalPosition(Vector3 v) { _localPosition = v; }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; _hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; _hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public bool hasChanged
        {
            get { return _hasChanged; }
            set { _hasChanged = value; }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return _parent is null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the scales axis by axis and ignores rotation between levels, while Unity
            // derives lossyScale from the world matrix, so under a rotated, non-uniformly scaled
            // parent the two differ: a parent scaled (2, 1, 1) with a child turned 90° about z
            // gives (2, 1, 1) here but about (1, 2, 1) in Unity.
            get { return _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = FromTo(Vector3.right, value); }
        }

        /// <summary>
        /// This stub only reads up; Unity's Transform.up also has a setter that turns the rotation
        /// so up points along the given vector.
        /// </summary>
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// This stub only reads forward; Unity's Transform.forward also has a setter that makes the
        /// object look along the given vector.
        /// </summary>
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 f = from.normalized, t = to.normalized;
            float d = Vector3.Dot(f, t);
            if (d < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.up, f);
                if (axis.magnitude < 1e-6f) axis = Vector3.Cross(Vector3.forward, f);
                axis = axis.normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(f, t);
            float s = (float)Math.Sqrt((1 + d) * 2);
            return new Quaternion(c.x / s, c.y / s, c.z / s, s * 0.5f);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(localPosition, _localRotation, _localScale);
                return _parent is null ? m : _parent.localToWorldMatrix * m;
            }
        }

        // ---- conversions ----

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = _localRotation * Vector3.Scale(_localScale, p) + localPosition;
            return _parent is null ? v : _parent.TransformPoint(v);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = _parent is null ? p : _parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(_localRotation) * (v - localPosition);
            return DivideScale(v, _localScale);
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 w = _localRotation * Vector3.Scale(_localScale, v);
            return _parent is null ? w : _parent.TransformVector(w);
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 w = _parent is null ? v : _parent.InverseTransformVector(v);
            return DivideScale(Quaternion.Inverse(_localRotation) * w, _localScale);
        }

        static Vector3 DivideScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Rotate(Vector3 eulers) { localRotation = _localRotation * Quaternion.Euler(eulers); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!(t._parent is null)) t = t._parent;
                return t;
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= _children.Count) throw new UnityException("Transform child out of bounds");
            return _children[index];
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            if (!(p is null) && p.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children.");
                return;
            }
            Vector3 pos = default(Vector3), scale = default(Vector3);
            Quaternion rot = default(Quaternion);
            if (worldPositionStays) { pos = position; rot = rotation; scale = lossyScale; }
            GameObject go = _gameObject;
            bool was = go.activeInHierarchy;
            if (_parent is null) PlayerLoop.RemoveRoot(go);
            else _parent._children.Remove(this);
            _parent = p;
            if (p is null) PlayerLoop.AddRoot(go);
            else p._children.Add(this);
            if (worldPositionStays)
            {
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                _localScale = DivideScale(scale, ps);
                position = pos;
            }
            _hasChanged = true;
            bool now = go.activeInHierarchy;
            if (!was && now) PlayerLoop.ActivateTree(go);
            else if (was && !now) PlayerLoop.DeactivateTree(go);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; !(t is null); t = t._parent)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        /// Finds a descendant by a path of child names, "a/b/c"; inactive children included.
        public Transform Find(string n)
        {
            if (n is null) throw new ArgumentNullException(nameof(n));
            string[] parts = n.Split('/');
            return FindPath(this, parts, 0);
        }

        static Transform FindPath(Transform t, string[] parts, int i)
        {
            while (i < parts.Length && parts[i].Length == 0) i++;
            if (i >= parts.Length) return t;
            foreach (Transform c in t._children)
            {
                if (c.name != parts[i]) continue;
                Transform r = FindPath(c, parts, i + 1);
                if (!(r is null)) return r;
            }
            return null;
        }

        [Obsolete("FindChild has been deprecated. Use Find instead.")]
        public Transform FindChild(string n) { return Find(n); }

        List<Transform> SiblingList()
        {
            return _parent is null ? null : _parent._children;
        }

        public int GetSiblingIndex()
        {
            List<Transform> list = SiblingList();
            return list is null ? PlayerLoop.RootIndex(_gameObject) : list.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = SiblingList();
            if (list is null) { PlayerLoop.SetRootIndex(_gameObject, index); return; }
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// Enumerates the children by index, as Unity does: a child moved away while enumerating shifts the rest.
        public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform _outer;
            int _index = -1;

            internal ChildEnumerator(Transform outer) { _outer = outer; }

            public object Current { get { return _outer.GetChild(_index); } }

            public bool MoveNext() { return ++_index < _outer.childCount; }

            public void Reset() { _index = -1; }
        }

        /// Hands local values and hierarchy links to the RectTransform that replaces this Transform.
        internal void MoveStateTo(Transform t)
        {
            t._localRotation = _localRotation;
            t._localScale = _localScale;
            t._parent = _parent;
            if (!(_parent is null))
            {
                int i = _parent._children.IndexOf(this);
                _parent._children[i] = t;
            }
            t._children.AddRange(_children);
            foreach (Transform c in _children) c._parent = t;
            _children.Clear();
            t.SetLocalPosition(_localPosition);
        }
    }
}
