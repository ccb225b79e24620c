// Stand-in for the Unity engine's prefab deserialization (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// Reads a prefab file (DESIGN.md, "Prefab files") into an inactive template GameObject:
    /// { "components": { "TypeName": { "field": value } }, "children": { "Name": { ... } }, "active": bool };
    /// "TypeName": [ { ... }, { ... } ] gives the object that many components of the type, in order.
    /// Object-typed fields take a path relative to the prefab root ("" is the root; a missing node is
    /// created and given the component the field asks for) or "@Other/Prefab"; art-typed fields take a
    /// Resources path. A prefab is all RectTransforms when any node asks for one (a listed RectTransform,
    /// a component that requires it, or a RectTransform field), as a UI prefab is in Unity; else Transforms.
    internal static class PrefabLoader
    {
        static readonly JsonDocumentOptions s_options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        sealed class Context
        {
            public string path;
            public GameObject root;
            public bool rect;
        }

        internal static GameObject Load(string path, string file)
        {
            return LoadJson(path, File.ReadAllText(file));
        }

        internal static GameObject LoadJson(string path, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, s_options))
            {
                JsonElement top = doc.RootElement;
                Context ctx = new Context { path = path, rect = WantsRect(top) };
                int slash = path.LastIndexOf('/');
                ctx.root = new GameObject(slash < 0 ? path : path.Substring(slash + 1), ctx.rect);
                ctx.root._isTemplate = true;
                List<KeyValuePair<GameObject, JsonElement>> nodes = new List<KeyValuePair<GameObject, JsonElement>>();
                Build(ctx, ctx.root, top, nodes);
                foreach (KeyValuePair<GameObject, JsonElement> n in nodes) SetValues(ctx, n.Key, n.Value);
                return ctx.root;
            }
        }

        static bool WantsRect(JsonElement node)
        {
            if (node.ValueKind != JsonValueKind.Object) return false;
            if (node.TryGetProperty("components", out JsonElement comps) && comps.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty c in comps.EnumerateObject())
                {
                    Type t = TypeResolver.Resolve(c.Name, typeof(Component), false);
                    if (t is null) continue;
                    if (ComponentRules.NeedsRectTransform(t)) return true;
                    if (c.Value.ValueKind != JsonValueKind.Object) continue;
                    foreach (JsonProperty f in c.Value.EnumerateObject())
                    {
                        Type ft = MemberType(t, f.Name);
                        if (ft != null && (ft == typeof(RectTransform) || JsonUtility.ElementType(ft) == typeof(RectTransform))) return true;
                    }
                }
            if (node.TryGetProperty("children", out JsonElement children) && children.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty ch in children.EnumerateObject())
                    if (WantsRect(ch.Value)) return true;
            return false;
        }

        static void Build(Context ctx, GameObject go, JsonElement node, List<KeyValuePair<GameObject, JsonElement>> nodes)
        {
            if (node.ValueKind != JsonValueKind.Object) return;
            if (node.TryGetProperty("active", out JsonElement active)) go._activeSelf = active.ValueKind != JsonValueKind.False;
            if (node.TryGetProperty("tag", out JsonElement tag) && tag.ValueKind == JsonValueKind.String) go.tag = tag.GetString();
            if (node.TryGetProperty("layer", out JsonElement layer) && layer.ValueKind == JsonValueKind.Number) go.layer = layer.GetInt32();
            if (node.TryGetProperty("components", out JsonElement comps) && comps.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty c in comps.EnumerateObject())
                {
                    Type t = TypeResolver.Resolve(c.Name, typeof(Component), true);
                    if (t is null) { Debug.LogError("Prefab " + ctx.path + ": no component type " + c.Name); continue; }
                    if (t.IsAbstract) { Debug.LogError("Prefab " + ctx.path + ": component type " + c.Name + " is abstract"); continue; }
                    // A list holds several components of the type, in order, as an object may
                    // carry several of one script.
                    int count = c.Value.ValueKind == JsonValueKind.Array ? c.Value.GetArrayLength() : 1;
                    for (int i = AllExact(go, t).Count; i < count; i++) go.AttachNew(t);
                }
            if (node.TryGetProperty("children", out JsonElement children) && children.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty ch in children.EnumerateObject())
                {
                    GameObject child = NewChild(ctx, go, ch.Name);
                    Build(ctx, child, ch.Value, nodes);
                }
            nodes.Add(new KeyValuePair<GameObject, JsonElement>(go, node));
        }

        static GameObject NewChild(Context ctx, GameObject parent, string name)
        {
            GameObject child = new GameObject(name, ctx.rect);
            child._transform._parent = parent._transform;
            parent._transform._children.Add(child._transform);
            return child;
        }

        static Component Exact(GameObject go, Type t)
        {
            List<Component> all = AllExact(go, t);
            return all.Count == 0 ? null : all[0];
        }

        static List<Component> AllExact(GameObject go, Type t)
        {
            List<Component> all = new List<Component>();
            foreach (Component c in go._components)
                if (c.GetType() == t) all.Add(c);
            return all;
        }

        static void SetValues(Context ctx, GameObject go, JsonElement node)
        {
            if (!node.TryGetProperty("components", out JsonElement comps) || comps.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty c in comps.EnumerateObject())
            {
                Type t = TypeResolver.Resolve(c.Name, typeof(Component), false);
                if (t is null) continue;
                if (c.Value.ValueKind == JsonValueKind.Array)
                {
                    List<Component> all = AllExact(go, t);
                    int i = 0;
                    foreach (JsonElement fields in c.Value.EnumerateArray()) SetFields(ctx, all[i++], t, c.Name, fields);
                    continue;
                }
                Component target = t == typeof(Transform) || t == typeof(RectTransform) ? go._transform : Exact(go, t);
                if (target is null) continue;
                SetFields(ctx, target, t, c.Name, c.Value);
            }
        }

        static void SetFields(Context ctx, Component target, Type t, string typeName, JsonElement fields)
        {
            if (fields.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty f in fields.EnumerateObject())
            {
                try { SetMember(ctx, target, t, f.Name, f.Value); }
                catch (Exception e) { Debug.LogError("Prefab " + ctx.path + ": " + typeName + "." + f.Name + ": " + e.Message); }
            }
        }

        // ---- members ----

        static Type MemberType(Type t, string name)
        {
            FieldInfo f = Serialization.FindField(t, name, true);
            if (f != null) return f.FieldType;
            PropertyInfo p = FindProperty(t, name);
            if (p != null) return p.PropertyType;
            f = Serialization.FindField(t, name, false);
            return f?.FieldType;
        }

        static PropertyInfo FindProperty(Type t, string name)
        {
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
            {
                PropertyInfo p = x.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static void SetMember(Context ctx, object target, Type t, string name, JsonElement value)
        {
            FieldInfo f = Serialization.FindField(t, name, true);
            if (f != null) { f.SetValue(target, Convert(ctx, value, f.FieldType)); return; }
            PropertyInfo p = FindProperty(t, name);
            // When the first field lookup finds nothing, a public writable property of that name
            // is set through its setter, so the setter's code runs during loading; Unity's
            // deserialization writes fields only and never calls property setters.
            if (p != null) { p.SetValue(target, Convert(ctx, value, p.PropertyType)); return; }
            f = Serialization.FindField(t, name, false);
            if (f != null) { f.SetValue(target, Convert(ctx, value, f.FieldType)); return; }
            Debug.LogWarning("Prefab " + ctx.path + ": " + t.Name + " has no serialized field or settable property " + name);
        }

        static object Convert(Context ctx, JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return ObjectValue(ctx, v, type);
            Type element = JsonUtility.ElementType(type);
            if (element != null)
            {
                List<object> items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(ctx, e, element));
                else items.Add(Convert(ctx, v, element));
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (type == typeof(string) && v.ValueKind != JsonValueKind.String) return v.GetRawText();
            if (type == typeof(string) || type.IsEnum || type.IsPrimitive)
            {
                if (JsonUtility.TryReadValue(v, type, null, out object leaf)) return leaf;
                throw new FormatException("cannot read " + v.GetRawText() + " as " + type.Name);
            }
            if (v.ValueKind == JsonValueKind.Array) return FromArray(ctx, v, type);
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = type.IsValueType ? Activator.CreateInstance(type) : Serialization.NewInstance(type);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(ctx, o, type, p.Name, p.Value);
                return o;
            }
            throw new FormatException("cannot read " + v.GetRawText() + " as " + type.Name);
        }

        /// [1, 2, 3] for a struct or class: its constructor with that many numeric parameters.
        static object FromArray(Context ctx, JsonElement v, Type type)
        {
            int n = v.GetArrayLength();
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] ps = c.GetParameters();
                if (ps.Length != n) continue;
                object[] args = new object[n];
                int i = 0;
                bool ok = true;
                foreach (JsonElement e in v.EnumerateArray())
                {
                    Type pt = ps[i].ParameterType;
                    if (!pt.IsPrimitive || e.ValueKind != JsonValueKind.Number) { ok = false; break; }
                    args[i++] = Convert(ctx, e, pt);
                }
                if (ok) return c.Invoke(args);
            }
            throw new FormatException(type.Name + " has no constructor taking " + n + " numbers");
        }

        static object ObjectValue(Context ctx, JsonElement v, Type type)
        {
            if (v.ValueKind != JsonValueKind.String) throw new FormatException("an object reference is a path string, not " + v.GetRawText());
            string s = v.GetString();
            bool sceneKind = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (s.StartsWith("@"))
            {
                string other = s.Substring(1);
                if (!sceneKind) return Resources.Load(other, type);
                GameObject template = Resources.Load(other, typeof(GameObject)) as GameObject;
                if (template is null) { Debug.LogError("Prefab " + ctx.path + ": no prefab " + other); return null; }
                return Pick(ctx, template, type, false);
            }
            if (!sceneKind) return Resources.Load(s, type);
            return Pick(ctx, Node(ctx, s), type, true);
        }

        /// The node at a path below the prefab root, created when missing.
        static GameObject Node(Context ctx, string path)
        {
            GameObject go = ctx.root;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform t = null;
                foreach (Transform c in go._transform._children)
                    if (c.name == part) { t = c; break; }
                go = t is null ? NewChild(ctx, go, part) : t._gameObject;
            }
            return go;
        }

        static object Pick(Context ctx, GameObject node, Type type, bool mayAdd)
        {
            if (type == typeof(GameObject)) return node;
            if (type == typeof(RectTransform)) return mayAdd ? node.EnsureRectTransform() : node._transform as RectTransform;
            if (type == typeof(Transform)) return node._transform;
            Component c = node.GetComponent(type);
            if (!(c is null) || !mayAdd) return c;
            if (type.IsAbstract || type.IsInterface)
            {
                Debug.LogWarning("Prefab " + ctx.path + ": node " + node.name + " has no " + type.Name + " and it is abstract; list a concrete one under its components.");
                return null;
            }
            return node.AttachNew(type);
        }
    }

    /// Finds a type by name across the loaded assemblies: the full name, else a unique short name.
    internal static class TypeResolver
    {
        static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();
        static bool s_referencesLoaded;

        /// <summary>
        /// Component types are matched here by name, either the full name or a short name that only
        /// one type carries; Unity's prefab data points to a script by its asset reference instead.
        /// As a result, two classes that share a short name must be written with their full name in
        /// the prefab file.
        /// </summary>
        internal static Type Resolve(string name, Type baseType, bool report)
        {
            string key = baseType.FullName + "|" + name;
            lock (s_cache)
            {
                if (s_cache.TryGetValue(key, out Type cached)) return cached;
                Type t = Find(name, baseType, report);
                if (t is null && !s_referencesLoaded)
                {
                    LoadReferences();
                    t = Find(name, baseType, report);
                }
                if (!(t is null)) s_cache[key] = t;
                return t;
            }
        }

        static Type Find(string name, Type baseType, bool report)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name, false);
                if (t != null && baseType.IsAssignableFrom(t)) return t;
            }
            List<Type> found = new List<Type>();
            foreach (Assembly a in assemblies)
                foreach (Type t in Types(a))
                    if (t.Name == name && baseType.IsAssignableFrom(t) && !found.Contains(t)) found.Add(t);
            if (found.Count == 1) return found[0];
            if (found.Count > 1 && report)
            {
                List<string> names = found.ConvertAll(x => x.FullName);
                Debug.LogError("Type name " + name + " is ambiguous; use the full name: " + string.Join(", ", names));
            }
            return null;
        }

        static Type[] Types(Assembly a)
        {
            if (a.IsDynamic) return Type.EmptyTypes;
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, x => x != null); }
        }

        static void LoadReferences()
        {
            s_referencesLoaded = true;
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                if (a.IsDynamic || !seen.Add(a.FullName)) continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (seen.Contains(r.FullName) || r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft") || r.Name == "netstandard" || r.Name == "mscorlib") continue;
                    try { queue.Enqueue(Assembly.Load(r)); }
                    catch (Exception) { }
                }
            }
        }
    }
}
