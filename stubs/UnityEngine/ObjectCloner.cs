// Stand-in for the Unity engine's Instantiate (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// Instantiate: a deep copy of a GameObject tree and its components. Serialized fields (see
    /// Serialization) are copied; references into the copied tree point at the copies, others stay.
    /// The copy is placed, then woken (Awake/OnEnable, parent first) when it is active in the scene.
    internal static class ObjectCloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            GameObject srcGo = original as GameObject;
            if (srcGo is null && original is Component comp) srcGo = comp._gameObject;
            if (srcGo is null) return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(srcGo, map, pairs);
            copy.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

            Transform src = srcGo._transform, t = copy._transform;
            if (position.HasValue)
            {
                Link(t, parent);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (worldSpace && !(parent is null))
            {
                Vector3 pos = src.position, scale = src.lossyScale;
                Quaternion rot = src.rotation;
                Link(t, parent);
                t.rotation = rot;
                Vector3 ps = parent.lossyScale;
                t._localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
                t.position = pos;
            }
            else if (parent is null && !(src._parent is null))
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            else Link(t, parent);

            if (parent is null) PlayerLoop.AddRoot(copy);
            if (copy.activeInHierarchy) PlayerLoop.ActivateTree(copy);

            if (original is GameObject) return copy;
            return map.TryGetValue(original, out Object r) ? r : null;
        }

        static void Link(Transform t, Transform parent)
        {
            if (parent is null) return;
            t._parent = parent;
            parent._children.Add(t);
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, src._transform is RectTransform);
            dst._activeSelf = src._activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src._transform] = dst._transform;
            pairs.Add(new KeyValuePair<Component, Component>(src._transform, dst._transform));
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component n;
                try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); continue; }
                n._gameObject = dst;
                dst._components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src._transform._children)
            {
                if (child._gameObject._destroyed) continue;
                GameObject g = CloneTree(child._gameObject, map, pairs);
                g._transform._parent = dst._transform;
                dst._transform._children.Add(g._transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialization.Fields(src.GetType()))
            {
                try { f.SetValue(dst, Serialization.CopyValue(f.GetValue(src), map, 0)); }
                catch (Exception e) { Debug.LogWarning("Instantiate could not copy " + f.DeclaringType.Name + "." + f.Name + ": " + e.Message); }
            }
        }

        /// After a MemberwiseClone of an asset: its lists, arrays and nested values are copied anew.
        internal static void DeepenAssetCopy(Object src, Object dst)
        {
            foreach (FieldInfo f in Serialization.Fields(src.GetType()))
            {
                if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) continue;
                f.SetValue(dst, Serialization.CopyValue(f.GetValue(src), null, 0));
            }
        }
    }
}
