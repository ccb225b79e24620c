// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// A listener saved with the event, as the inspector binds a button to a method: a public method
    /// of one of the target's components, called with the event's arguments, or with a fixed argument.
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public string argument;

        internal void Invoke(object[] args)
        {
            if (target == null)
                return;
            foreach (Component c in target.GetComponents<Component>())
            {
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.Name != method)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (argument != null && ps.Length == 1)
                        m.Invoke(c, new object[] { ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, argument) : Convert.ChangeType(argument, ps[0].ParameterType, CultureInfo.InvariantCulture) });
                    else if (argument == null && ps.Length == args.Length)
                        m.Invoke(c, args);
                    else
                        continue;
                    return;
                }
            }
            Debug.LogError("No method " + method + " on " + target.name);
        }
    }

    // Saved listeners run first, then the runtime ones in the order added. Invoke runs the listeners
    // present when it starts, so a listener may add or remove listeners while it runs.
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Runtime listeners only: a copy made by Instantiate starts with none.
        [NonSerialized] List<Delegate> m_Calls;

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                call.Invoke(args);
        }

        protected void AddCall(Delegate call)
        {
            if (call == null)
                return;
            if (m_Calls == null)
                m_Calls = new List<Delegate>();
            m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (m_Calls != null)
                m_Calls.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] Calls() { return m_Calls == null ? new Delegate[0] : m_Calls.ToArray(); }

        public void RemoveAllListeners()
        {
            if (m_Calls != null)
                m_Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in Calls())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (Delegate d in Calls())
                ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(arg0, arg1);
            foreach (Delegate d in Calls())
                ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
