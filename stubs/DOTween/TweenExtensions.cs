// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening), written for this project; not DOTween's code.
using System;

namespace DG.Tweening
{
    /// Settings and callbacks, chained on a tween of any kind.
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.easeOvershoot = overshoot;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.started) return t;
            t.delay = delay < 0f ? 0f : delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null) return s;
            s.AddTween(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s == null || t == null) return s;
            s.AddTween(s.LastTweenInsertTime, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s == null) return s;
            if (interval > 0f) s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s == null || callback == null) return s;
            s.AddCallback(s.duration, callback);
            return s;
        }

    }

    /// Control and queries of a tween.
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isComplete && t.owner == null) t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.isPlaying = false;
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.owner != null) return;
            float elapsed = t.elapsedDelay;
            t.Rewind();
            if (!includeDelay) t.elapsedDelay = elapsed;
            t.isPlaying = true;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.owner != null) return;
            t.DoKill(complete);
        }

        /// <summary>
        /// In DOTween this method is public, and when withCallbacks is false it skips a Sequence's
        /// internal callbacks. Here it is internal and ignores withCallbacks, so Goto fires every
        /// callback the jump to the end passes.
        /// </summary>
        internal static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || !t.active || t.isComplete || t.owner != null) return;
            t.elapsedDelay = t.delay;
            t.Goto(t.duration);
        }

        public static bool IsComplete(this Tween t) { return t != null && t.active && t.isComplete; }

        public static float Delay(this Tween t) { return t == null ? 0f : t.delay; }

        public static float Duration(this Tween t, bool includeLoops = true) { return t == null ? 0f : t.duration; }

    }
}
