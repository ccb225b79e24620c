// Stand-in for the Unity engine's ScriptableObject (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    /// A data object that is not attached to a GameObject. CreateInstance calls Awake and OnEnable
    /// when the type declares them.
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = FindMessage(type, message);
                if (m == null) continue;
                try { m.Invoke(so, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Debug.LogException(e, so); }
            }
            return so;
        }

        static System.Reflection.MethodInfo FindMessage(Type t, string name)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (Type x = t; x != null && x != typeof(ScriptableObject); x = x.BaseType)
            {
                System.Reflection.MethodInfo m = x.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
    }
}
