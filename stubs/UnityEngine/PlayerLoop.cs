// Stand-in for the Unity engine's player loop (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// The engine's inner state: the scene's root objects, the awake scripts, the frame stages,
    /// activation and destruction. PlayerLoopHost is its public face for the host.
    internal static class PlayerLoop
    {
        internal enum Stage { None, Start, FixedUpdate, Update, LateUpdate, EndOfFrame, Destroy }

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Behaviour> s_startPending = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        static int s_mainThread = Thread.CurrentThread.ManagedThreadId;
        static bool s_inStep;
        internal static Stage s_stage;

        internal static bool OnMainThread { get { return Thread.CurrentThread.ManagedThreadId == s_mainThread; } }

        internal static void ClaimMainThread() { s_mainThread = Thread.CurrentThread.ManagedThreadId; }

        /// True while a frame runs and has not yet reached the given stage.
        internal static bool StageBefore(Stage stage) { return s_inStep && s_stage < stage; }

        // ---- scene roots ----

        internal static void AddRoot(GameObject go)
        {
            if (go._isTemplate || go._inScene) return;
            go._inScene = true;
            s_roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (!go._inScene) return;
            go._inScene = false;
            s_roots.Remove(go);
        }

        internal static int RootIndex(GameObject go) { return Math.Max(0, s_roots.IndexOf(go)); }

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (!s_roots.Remove(go)) return;
            s_roots.Insert(Math.Max(0, Math.Min(index, s_roots.Count)), go);
        }

        internal static GameObject[] Roots() { return s_roots.ToArray(); }

        /// Scene objects in hierarchy order; inactive ones only when asked.
        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            foreach (GameObject root in s_roots.ToArray())
                foreach (GameObject g in Walk(root, includeInactive))
                    yield return g;
        }

        static IEnumerable<GameObject> Walk(GameObject g, bool includeInactive)
        {
            if (g._destroyed || (!includeInactive && !g._activeSelf)) yield break;
            yield return g;
            foreach (Transform c in g._transform._children.ToArray())
                foreach (GameObject x in Walk(c._gameObject, includeInactive))
                    yield return x;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject g in SceneObjects(false))
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g._components.ToArray())
                    if (type.IsInstanceOfType(c) && !c._destroyed) yield return c;
            }
        }

        // ---- activation ----

        internal static void ActivateTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b._destroyed) ActivateBehaviour(b);
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                GameObject g = child._gameObject;
                if (g._activeSelf && !g._destroyed && ReferenceEquals(child._parent, go._transform) && g.activeInHierarchy) ActivateTree(g);
            }
        }

        /// Awake (once), then OnEnable when enabled; Start is queued for the next frame's start stage.
        internal static void ActivateBehaviour(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                s_behaviours.Add(b);
                Messages.Send(b, m => m.Awake);
                if (b._destroyed || !b._gameObject.activeInHierarchy) return;
            }
            if (b.enabled && !b._lifecycleEnabled) EnableNow(b);
        }

        static void EnableNow(Behaviour b)
        {
            b._lifecycleEnabled = true;
            if (!b._started && !b._startQueued)
            {
                b._startQueued = true;
                s_startPending.Add(b);
            }
            Messages.Send(b, m => m.OnEnable);
        }

        static void DisableNow(Behaviour b)
        {
            b._lifecycleEnabled = false;
            Messages.Send(b, m => m.OnDisable);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is Behaviour b && b._lifecycleEnabled) DisableNow(b);
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (Transform child in go._transform._children.ToArray())
                if (child._gameObject._activeSelf) DeactivateTree(child._gameObject);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!b._awoken || b._destroyed || b._gameObject is null || !b._gameObject.activeInHierarchy) return;
            if (b.enabled && !b._lifecycleEnabled) EnableNow(b);
            else if (!b.enabled && b._lifecycleEnabled) DisableNow(b);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
        }

        internal static void DestroyNow(Object obj) { obj.DestroyCore(); }

        /// OnDisable for every enabled script of the tree, then OnDestroy for every awoken one, then the tree is gone.
        internal static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g._components.ToArray())
                {
                    if (c is Behaviour b && b._lifecycleEnabled && !b._destroyed) DisableNow(b);
                    if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                }
            foreach (GameObject g in tree)
                foreach (Component c in g._components.ToArray())
                    if (c is Behaviour b && b._awoken && !b._destroyed) Messages.Send(b, m => m.OnDestroy);
            Transform t = go._transform;
            if (t._parent is null) RemoveRoot(go);
            else t._parent._children.Remove(t);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g._components)
                {
                    c._destroyed = true;
                    if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                }
                g._destroyed = true;
                if (g._inScene) RemoveRoot(g);
            }
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g._transform._children.ToArray()) Collect(c._gameObject, list);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c._destroyed) return;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c is Behaviour b)
            {
                if (b._lifecycleEnabled) DisableNow(b);
                if (b is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                if (b._awoken) Messages.Send(b, m => m.OnDestroy);
            }
            if (!(c._gameObject is null)) c._gameObject._components.Remove(c);
            c._destroyed = true;
        }

        static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 64 && s_destroyQueue.Count > 0; guard++)
            {
                List<Object> ready = new List<Object>();
                s_destroyQueue.RemoveAll(p =>
                {
                    if (p.Value > Time.s_time + 1e-6) return false;
                    ready.Add(p.Key);
                    return true;
                });
                if (ready.Count == 0) break;
                foreach (Object o in ready)
                    if (o) o.DestroyCore();
            }
        }

        // ---- frames ----

        internal static void Step()
        {
            if (s_inStep) throw new InvalidOperationException("PlayerLoopHost.Step was called from inside a frame.");
            ClaimMainThread();
            s_inStep = true;
            try
            {
                Time.Advance();
                AsyncOperation.DispatchFinished();
                Scenes.ProcessPendingLoad();

                s_stage = Stage.Start;
                RunStarts();

                s_stage = Stage.FixedUpdate;
                // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
                // times per frame to keep pace with its fixed timestep.
                foreach (Behaviour b in Live()) if (b._started && b._lifecycleEnabled && !b._destroyed) Messages.Send(b, m => m.FixedUpdate);
                Coroutines.Resume(Coroutines.Pass.FixedUpdate);

                s_stage = Stage.Update;
                foreach (Behaviour b in Live()) if (b._started && b._lifecycleEnabled && !b._destroyed) Messages.Send(b, m => m.Update);
                Invokes.Run();
                Coroutines.Resume(Coroutines.Pass.Update);

                s_stage = Stage.LateUpdate;
                foreach (Behaviour b in Live()) if (b._started && b._lifecycleEnabled && !b._destroyed) Messages.Send(b, m => m.LateUpdate);

                // Nothing is rendered before this pass, whereas in Unity the end-of-frame
                // coroutines resume only after the frame has been rendered.
                s_stage = Stage.EndOfFrame;
                Coroutines.Resume(Coroutines.Pass.EndOfFrame);

                s_stage = Stage.Destroy;
                ProcessDestroyQueue();
            }
            finally
            {
                s_stage = Stage.None;
                s_inStep = false;
            }
        }

        static Behaviour[] Live()
        {
            s_behaviours.RemoveAll(b => b._destroyed);
            return s_behaviours.ToArray();
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 32 && s_startPending.Count > 0; guard++)
            {
                Behaviour[] pending = s_startPending.ToArray();
                s_startPending.Clear();
                foreach (Behaviour b in pending)
                {
                    b._startQueued = false;
                    if (b._destroyed || b._started || !b._lifecycleEnabled) continue;
                    b._started = true;
                    Messages.Send(b, m => m.Start);
                }
            }
        }

        /// Sends an application message (OnApplicationPause, OnApplicationQuit...) to the awake scripts of active objects.
        internal static void Broadcast(Func<Messages, System.Reflection.MethodInfo> pick, object[] args)
        {
            foreach (Behaviour b in Live())
                if (!b._destroyed && b._gameObject.activeInHierarchy) Messages.Send(b, pick, args);
        }
    }
}
