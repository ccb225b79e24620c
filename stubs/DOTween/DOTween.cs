// Stand-in for DOTween's DOTween class and its updater (DG.Tweening), written for this project; not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// Creates and controls tweens. Every playing top-level tween is stepped once a frame by a
    /// hidden updater (a GameObject "[DOTween]" kept across scene loads) with Time.deltaTime, the
    /// simulated frame time of the engine stand-in.
    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenUpdater s_updater;

        static void Register(Tween t)
        {
            EnsureUpdater();
            s_tweens.Add(t);
        }

        static void EnsureUpdater()
        {
            if (s_updater) return;
            GameObject go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_updater = go.AddComponent<DOTweenUpdater>();
        }

        /// A tween put into a Sequence is no longer stepped on its own.
        internal static void Adopt(Tween t, Sequence owner)
        {
            s_tweens.Remove(t);
            t.owner = owner;
        }

        internal static void Update(float dt)
        {
            Tween[] tweens = s_tweens.ToArray();
            foreach (Tween t in tweens)
            {
                if (t.active && t.owner == null) t.Step(dt);
            }
            s_tweens.RemoveAll(t => !t.active || t.owner != null);
        }

        internal static Tweener Track<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            TweenerCore<T> t = new TweenerCore<T>(getter, setter, endValue, duration, lerp);
            Register(t);
            return t;
        }

        internal static Tweener TrackPath(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] path, float duration, PathType pathType)
        {
            PathTweener t = new PathTweener(getter, setter, path, duration, pathType);
            Register(t);
            return t;
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Register(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Track(getter, setter, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return Track(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t, MidpointRounding.ToEven));
        }

        /// Kills the tweens whose id or target is `targetOrId`; with `complete` they jump to their end first.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.active || t.owner != null) continue;
                if (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            s_tweens.RemoveAll(t => !t.active);
            return n;
        }

        /// Drops every tween at once, firing no callback.
        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in s_tweens)
            {
                t.active = false;
                t.isPlaying = false;
            }
            s_tweens.Clear();
        }

        /// Completes the tweens whose target is `target` (DOComplete on a component).
        internal static int CompleteByTarget(object target, bool withCallbacks)
        {
            int n = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.active || t.owner != null || !ReferenceEquals(t.target, target)) continue;
                t.Complete(withCallbacks);
                n++;
            }
            return n;
        }
    }

    /// The hidden component whose Update steps DOTween.
    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
