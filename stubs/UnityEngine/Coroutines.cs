// Stand-in for the Unity engine's coroutine and Invoke scheduler (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// Runs coroutines for the player loop. A coroutine is a stack of enumerators: a yielded
    /// IEnumerator runs nested at once and its parent resumes as soon as it ends.
    internal static class Coroutines
    {
        internal enum WaitKind { NextFrame, Seconds, EndOfFrame, FixedUpdate, Async, Custom, Coroutine }

        internal enum Pass { Update, EndOfFrame, FixedUpdate }

        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { _owner = owner, _root = routine };
            c._stack.Add(routine);
            s_running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_running)
                if (ReferenceEquals(c._owner, owner) && ReferenceEquals(c._root, routine)) c._done = true;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (ReferenceEquals(routine._owner, owner)) routine._done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running)
                if (ReferenceEquals(c._owner, owner)) c._done = true;
        }

        internal static void Resume(Pass pass)
        {
            foreach (Coroutine c in s_running.ToArray())
                if (!c._done && Ready(c, pass)) Advance(c);
            s_running.RemoveAll(c => c._done);
        }

        static bool Ready(Coroutine c, Pass pass)
        {
            int frame = Time.s_frameCount;
            switch (c._wait)
            {
                case WaitKind.EndOfFrame: return pass == Pass.EndOfFrame && frame >= c._resumeFrame;
                case WaitKind.FixedUpdate: return pass == Pass.FixedUpdate && frame >= c._resumeFrame;
            }
            if (pass != Pass.Update || frame <= c._yieldFrame) return false;
            switch (c._wait)
            {
                case WaitKind.NextFrame: return true;
                case WaitKind.Seconds: return Time.s_time >= c._until - 1e-6;
                case WaitKind.Async: return c._op.isDone;
                case WaitKind.Coroutine: return c._other._done;
                case WaitKind.Custom:
                    try { return !c._custom.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e, c._owner); c._done = true; return false; }
            }
            return true;
        }

        /// Steps the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            while (!c._done)
            {
                // The owner's object is checked only when the coroutine next steps, so a coroutine
                // whose object is deactivated and reactivated while it waits carries on, whereas
                // Unity stops an object's coroutines as soon as the object is deactivated.
                if (!c._owner || c._owner._gameObject is null || !c._owner._gameObject.activeInHierarchy) { c._done = true; return; }
                IEnumerator top = c._stack[c._stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, c._owner);
                    c._done = true;
                    return;
                }
                if (c._done) return;
                if (!more)
                {
                    c._stack.RemoveAt(c._stack.Count - 1);
                    if (c._stack.Count == 0) c._done = true;
                    continue;
                }
                object y = top.Current;
                c._yieldFrame = Time.s_frameCount;
                if (y is CustomYieldInstruction custom)
                {
                    bool wait;
                    try { wait = custom.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e, c._owner); c._done = true; return; }
                    if (!wait) continue;
                    c._wait = WaitKind.Custom;
                    c._custom = custom;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    c._stack.Add(nested);
                    continue;
                }
                if (y is WaitForSeconds ws)
                {
                    c._wait = WaitKind.Seconds;
                    c._until = Time.s_time + ws.m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c._wait = WaitKind.EndOfFrame;
                    c._resumeFrame = PlayerLoop.StageBefore(PlayerLoop.Stage.EndOfFrame) ? Time.s_frameCount : Time.s_frameCount + 1;
                }
                else if (y is WaitForFixedUpdate)
                {
                    c._wait = WaitKind.FixedUpdate;
                    c._resumeFrame = PlayerLoop.StageBefore(PlayerLoop.Stage.FixedUpdate) ? Time.s_frameCount : Time.s_frameCount + 1;
                }
                else if (y is AsyncOperation op)
                {
                    c._wait = WaitKind.Async;
                    c._op = op;
                }
                else if (y is Coroutine other)
                {
                    c._wait = WaitKind.Coroutine;
                    c._other = other;
                }
                else c._wait = WaitKind.NextFrame;
                return;
            }
        }
    }

    /// Invoke / InvokeRepeating: a method called by name after a delay of game time.
    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double at;
            public float rate;
            public int frame;
            public bool cancelled;
        }

        static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            MethodInfo m = Messages.FindMethod(owner.GetType(), methodName, Type.EmptyTypes);
            if (m is null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_entries.Add(new Entry { owner = owner, name = methodName, method = m, at = Time.s_time + time, rate = repeatRate, frame = Time.s_frameCount });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_entries)
                if (ReferenceEquals(e.owner, owner) && (methodName is null || e.name == methodName)) e.cancelled = true;
            s_entries.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_entries)
                if (!e.cancelled && ReferenceEquals(e.owner, owner) && (methodName is null || e.name == methodName)) return true;
            return false;
        }

        internal static void Run()
        {
            foreach (Entry e in s_entries.ToArray())
            {
                if (e.cancelled) continue;
                if (!e.owner) { e.cancelled = true; continue; }
                if (Time.s_frameCount <= e.frame || Time.s_time < e.at - 1e-6) continue;
                if (e.rate > 0) e.at += e.rate;
                else e.cancelled = true;
                Messages.Invoke(e.owner, e.method, null);
            }
            s_entries.RemoveAll(e => e.cancelled);
        }
    }
}
