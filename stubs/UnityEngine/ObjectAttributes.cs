// Stand-in for the Unity engine's object-model attributes (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A private field that is serialized (copied by Instantiate, set from prefab files).
    public sealed class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    /// AddComponent adds the named components first when the GameObject lacks them.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
        public string componentMenu { get; }
        public int componentOrder { get; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SelectionBase : Attribute { }

    /// How the attributes above shape AddComponent and the RectTransform choice.
    internal static class ComponentRules
    {
        static readonly Dictionary<Type, Type[]> s_required = new Dictionary<Type, Type[]>();

        public static Type[] Required(Type t)
        {
            lock (s_required)
            {
                if (s_required.TryGetValue(t, out Type[] r)) return r;
                List<Type> list = new List<Type>();
                foreach (RequireComponent a in (RequireComponent[])Attribute.GetCustomAttributes(t, typeof(RequireComponent), true))
                    foreach (Type x in new[] { a.m_Type0, a.m_Type1, a.m_Type2 })
                        if (x != null && !list.Contains(x) && x != t) list.Add(x);
                r = list.ToArray();
                s_required[t] = r;
                return r;
            }
        }

        /// True when the type is a RectTransform or requires one, directly or through what it requires.
        public static bool NeedsRectTransform(Type t) { return NeedsRect(t, 0); }

        static bool NeedsRect(Type t, int depth)
        {
            if (typeof(RectTransform).IsAssignableFrom(t)) return true;
            if (depth > 8) return false;
            foreach (Type r in Required(t))
                if (NeedsRect(r, depth + 1)) return true;
            return false;
        }

        /// True when t or a base of it carries DisallowMultipleComponent; `declaring` is that class.
        public static bool DisallowsMultiple(Type t, out Type declaring)
        {
            for (Type x = t; x != null && x != typeof(Component); x = x.BaseType)
                if (x.IsDefined(typeof(DisallowMultipleComponent), false)) { declaring = x; return true; }
            declaring = null;
            return false;
        }
    }
}
