// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners run in the order added. Invoke runs the listeners present when it starts, so a
    // listener may add or remove listeners while it runs.
    public abstract class UnityEventBase
    {
        // Runtime listeners only: a copy made by Instantiate starts with none.
        [NonSerialized] List<Delegate> m_Calls;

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
            foreach (Delegate d in Calls())
                ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
