// Stand-in for the Unity engine's script messages (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// The lifecycle methods of a script type, found by name at any access level. The most derived
    /// declaration wins; a private one in a base class counts when no subclass declares the name.
    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        public MethodInfo OnApplicationPause, OnApplicationQuit;

        static readonly Dictionary<Type, Messages> s_cache = new Dictionary<Type, Messages>();
        static readonly Type[] s_bool = { typeof(bool) };

        public static Messages For(Type t)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue(t, out Messages m)) return m;
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", Type.EmptyTypes),
                    OnEnable = FindMethod(t, "OnEnable", Type.EmptyTypes),
                    Start = FindMethod(t, "Start", Type.EmptyTypes),
                    Update = FindMethod(t, "Update", Type.EmptyTypes),
                    LateUpdate = FindMethod(t, "LateUpdate", Type.EmptyTypes),
                    FixedUpdate = FindMethod(t, "FixedUpdate", Type.EmptyTypes),
                    OnDisable = FindMethod(t, "OnDisable", Type.EmptyTypes),
                    OnDestroy = FindMethod(t, "OnDestroy", Type.EmptyTypes),
                    OnApplicationPause = FindMethod(t, "OnApplicationPause", s_bool),
                    OnApplicationQuit = FindMethod(t, "OnApplicationQuit", Type.EmptyTypes),
                };
                s_cache[t] = m;
                return m;
            }
        }

        /// The most derived instance method of that name and parameters, any access level, declared
        /// below the engine's own Behaviour classes.
        internal static MethodInfo FindMethod(Type t, string name, Type[] parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
            {
                MethodInfo m = x.GetMethod(name, flags, null, parameters, null);
                if (m != null && !m.IsAbstract && !m.ContainsGenericParameters) return m;
            }
            return null;
        }

        /// Calls a message; an exception is logged as Unity does and does not reach the caller.
        /// Returns the method's result (a Start that is a coroutine returns its IEnumerator).
        internal static object Invoke(Behaviour target, MethodInfo m, object[] args)
        {
            if (m is null) return null;
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        internal static void Send(Behaviour target, Func<Messages, MethodInfo> pick, object[] args = null)
        {
            MethodInfo m = pick(For(target.GetType()));
            if (m is null) return;
            object r = Invoke(target, m, args);
            if (r is IEnumerator routine && m.Name == "Start" && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }
    }
}
