// Stand-in for the Unity engine's serialization rules (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// Which fields the engine serializes, i.e. what Instantiate copies and prefab files may set.
    /// - Fields declared by game types: public or [SerializeField], not static/const/readonly/[NonSerialized],
    ///   of a serializable type (primitive, string, enum, an engine Object, an engine struct or class,
    ///   a non-generic [Serializable] class or struct, or an array or List of those).
    /// - Fields declared by the engine stand-in's own types (this assembly): every instance field not
    ///   marked [NonSerialized] whose type is serializable as above; this is their native state
    ///   (Text's text, Image's sprite...). Runtime-only state there must be [NonSerialized].
    /// Delegates, interfaces, System.Object and other collections are never serialized.
    internal static class Serialization
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) { return t.Assembly == s_engine; }

        internal static FieldInfo[] Fields(Type t)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(t, out FieldInfo[] r)) return r;
                List<FieldInfo> list = new List<FieldInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type x = t; x != null && x != typeof(object) && x != typeof(ValueType); x = x.BaseType)
                {
                    bool engine = IsEngineType(x);
                    foreach (FieldInfo f in x.GetFields(flags))
                    {
                        if (f.IsLiteral || f.IsNotSerialized || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!engine)
                        {
                            if (f.IsInitOnly) continue;
                            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        }
                        if (!IsSerializable(f.FieldType, 0)) continue;
                        list.Add(f);
                    }
                }
                r = list.ToArray();
                s_fields[t] = r;
                return r;
            }
        }

        internal static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t == typeof(object) || t.IsInterface || t.IsPointer) return false;
            if (depth > 0 && IsCollection(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], depth + 1);
            if (IsEngineType(t)) return !t.IsAbstract || t.IsValueType;
            if (t.IsGenericType || t.IsAbstract) return false;
            if (t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsCollection(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        /// A serialized field of that name (exact), or else of its m_Name / _name / m_name form.
        internal static FieldInfo FindField(Type t, string name, bool exact)
        {
            FieldInfo[] fields = Fields(t);
            string[] names = exact ? new[] { name } : new[] { "m_" + Capital(name), "_" + name, "m_" + name };
            foreach (string n in names)
                foreach (FieldInfo f in fields)
                    if (f.Name == n) return f;
            return null;
        }

        static string Capital(string s) { return s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1); }

        /// A deep copy of a serialized value: engine Objects are remapped through map (or kept),
        /// arrays, lists and serializable classes are copied anew.
        internal static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t, src.Count);
                foreach (object e in src) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            object dst = t.IsValueType ? v : NewInstance(t);
            if (dst is null) return null;
            foreach (FieldInfo f in Fields(t)) f.SetValue(dst, CopyValue(f.GetValue(v), map, depth + 1));
            return dst;
        }

        /// A new instance through the parameterless constructor (any access), else uninitialized.
        internal static object NewInstance(Type t)
        {
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (c != null) return c.Invoke(null);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
