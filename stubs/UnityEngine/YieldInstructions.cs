// Stand-in for the Unity engine's coroutine yield instructions (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Concurrent;

namespace UnityEngine
{
    /// Base of the objects a coroutine may yield to wait.
    public class YieldInstruction { }

    /// A running coroutine, returned by StartCoroutine; yielding it waits until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal readonly System.Collections.Generic.List<IEnumerator> _stack = new System.Collections.Generic.List<IEnumerator>();
        internal bool _done;
        internal Coroutines.WaitKind _wait;
        internal int _yieldFrame;
        internal int _resumeFrame;
        internal double _until;
        internal AsyncOperation _op;
        internal CustomYieldInstruction _custom;
        internal Coroutine _other;

        internal Coroutine() { }
    }

    /// Waits the given seconds of game time (Time.time, scaled).
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// Waits until the rest of the frame (LateUpdate included) has run.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    /// Waits for the next FixedUpdate step.
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    /// A yield instruction that keeps the coroutine waiting while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    /// Waits the given seconds of unscaled time (Time.realtimeSinceStartup).
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double _waitUntil = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (_waitUntil < 0) _waitUntil = Time.s_realtime + waitTime;
                bool wait = Time.s_realtime < _waitUntil - 1e-6;
                if (!wait) _waitUntil = -1;
                return wait;
            }
        }

        public override void Reset() { _waitUntil = -1; }
    }

    /// An operation that finishes later (a load, a web request). Subclasses call Complete() when
    /// done, from any thread; `completed` handlers run on the player loop's thread.
    public class AsyncOperation : YieldInstruction
    {
        static readonly ConcurrentQueue<AsyncOperation> s_finished = new ConcurrentQueue<AsyncOperation>();

        volatile bool _isDone;
        float _progress;
        bool _notified;
        Action<AsyncOperation> _completed;
        readonly object _lock = new object();

        public AsyncOperation() { }

        public bool isDone { get { return _isDone; } }

        public float progress { get { return _isDone ? 1f : _progress; } }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                bool now;
                lock (_lock)
                {
                    now = _notified;
                    if (!now) _completed += value;
                }
                if (now) Invoke(value);
            }
            remove { lock (_lock) _completed -= value; }
        }

        protected internal void SetProgress(float value) { _progress = value; }

        /// Marks the operation done. On the player loop's thread the handlers run at once, otherwise at the next frame.
        protected internal void Complete()
        {
            if (_isDone) return;
            _progress = 1f;
            _isDone = true;
            if (PlayerLoop.OnMainThread) Notify();
            else s_finished.Enqueue(this);
        }

        void Notify()
        {
            Action<AsyncOperation> handlers;
            lock (_lock)
            {
                if (_notified) return;
                _notified = true;
                handlers = _completed;
                _completed = null;
            }
            if (handlers != null) Invoke(handlers);
        }

        void Invoke(Action<AsyncOperation> handlers)
        {
            try { handlers(this); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void DispatchFinished()
        {
            while (s_finished.TryDequeue(out AsyncOperation op)) op.Notify();
        }
    }
}
