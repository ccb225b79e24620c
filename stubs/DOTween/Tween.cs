// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening), written for this project; not DOTween's code.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// A tween runs over the simulated time of the engine stand-in. Top-level tweens are stepped by
    /// DOTween's hidden updater each frame; a tween put into a Sequence is stepped by that Sequence.
    public abstract class Tween
    {
        /// <summary>
        /// Unlike DOTween's Tween, this one has no loops, no time scale, no autoKill flag and no
        /// OnStart, OnPlay or OnKill callbacks. It plays forward once.
        /// </summary>
        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal Ease easeType = Ease.Unset;
        internal float easeOvershoot = 1.70158f;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal bool rewound;
        internal float elapsedDelay;
        internal float position;
        internal Sequence owner;

        internal TweenCallback onUpdate, onComplete;

        internal Tween() { }

        /// Startup of the tween when it first runs (after its delay): start values are read here.
        internal virtual void Startup() { }

        /// Sets the tween's state at position `pos` (0..duration).
        internal abstract void Apply(float prevPos, float pos);

        /// Resets the tween to its start so that it can run again.
        internal virtual void Rewind()
        {
            position = 0f;
            elapsedDelay = 0f;
            isComplete = false;
            rewound = true;
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !(o is null) && o == null;
        }

        /// One step of a top-level tween.
        internal void Step(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            if (TargetDestroyed())
            {
                // Safe mode: a tween whose target was destroyed is killed quietly.
                DoKill(false);
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(position + dt);
        }

        /// Moves the tween to `pos`, firing OnUpdate and OnComplete as they fall due.
        internal void Goto(float pos)
        {
            if (!active) return;
            float prev = started && !rewound ? position : -1f;
            rewound = false;
            if (!started)
            {
                started = true;
                Startup();
                if (!active) return;
            }
            if (pos > duration) pos = duration;
            if (pos < 0f) pos = 0f;
            position = pos;
            try
            {
                Apply(prev, pos);
            }
            catch (Exception e)
            {
                // Safe mode: an error while applying the tween kills it, the game goes on.
                UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error while applying it > " + e);
                DoKill(false);
                return;
            }
            if (!active) return;
            Fire(onUpdate);
            if (!active) return;
            if (position >= duration && !isComplete)
            {
                isComplete = true;
                isPlaying = false;
                Fire(onComplete);
                // A completed top-level tween is killed at once. DOTween does this only while
                // autoKill is on, which is its default. This stub has no SetAutoKill that could
                // keep a finished tween alive for replay.
                if (owner == null && active) DoKill(false);
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !isComplete) Goto(duration);
            if (!active) return;
            active = false;
            isPlaying = false;
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try
            {
                cb();
            }
            catch (Exception e)
            {
                // Safe mode: as DOTween, an error inside a tween callback is logged and taken care of.
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was silently taken care of > " + e);
            }
        }

        internal float EasedValue(float pos)
        {
            if (duration <= 0f) return 1f;
            Ease e = easeType == Ease.Unset ? (this is Sequence ? Ease.Linear : Ease.OutQuad) : easeType;
            return EaseManager.Evaluate(e, pos / duration, easeOvershoot);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    /// A tween of a value through a getter and a setter; the start value is read when it starts.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> _getter;
        readonly DOSetter<T> _setter;
        readonly T _endValue;
        readonly Func<T, T, float, T> _lerp;
        T _startValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            this.duration = duration < 0f ? 0f : duration;
        }

        internal override void Startup() { _startValue = _getter(); }

        internal override void Apply(float prevPos, float pos)
        {
            _setter(_lerp(_startValue, _endValue, EasedValue(pos)));
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started) _setter(_startValue);
        }
    }

    /// A tween of a position along waypoints that begin at the position it starts from.
    internal sealed class PathTweener : Tweener
    {
        readonly DOGetter<UnityEngine.Vector3> _getter;
        readonly DOSetter<UnityEngine.Vector3> _setter;
        readonly UnityEngine.Vector3[] _waypoints;
        readonly PathType _pathType;
        readonly List<UnityEngine.Vector3> _points = new List<UnityEngine.Vector3>();
        readonly List<float> _lengths = new List<float>();
        float _total;

        internal PathTweener(DOGetter<UnityEngine.Vector3> getter, DOSetter<UnityEngine.Vector3> setter, UnityEngine.Vector3[] waypoints, float duration, PathType pathType)
        {
            _getter = getter;
            _setter = setter;
            _waypoints = waypoints ?? new UnityEngine.Vector3[0];
            _pathType = pathType;
            this.duration = duration < 0f ? 0f : duration;
        }

        internal override void Startup()
        {
            List<UnityEngine.Vector3> controls = new List<UnityEngine.Vector3>();
            controls.Add(_getter());
            controls.AddRange(_waypoints);
            _points.Clear();
            if (_pathType == PathType.CatmullRom && controls.Count > 2)
            {
                // Catmull-Rom spline through every waypoint, sampled into short straight pieces.
                const int resolution = 10;
                for (int i = 0; i < controls.Count - 1; i++)
                {
                    UnityEngine.Vector3 p0 = controls[i == 0 ? 0 : i - 1];
                    UnityEngine.Vector3 p1 = controls[i];
                    UnityEngine.Vector3 p2 = controls[i + 1];
                    UnityEngine.Vector3 p3 = controls[i + 2 < controls.Count ? i + 2 : i + 1];
                    for (int s = 0; s < resolution; s++)
                        _points.Add(CatmullRom(p0, p1, p2, p3, s / (float)resolution));
                }
                _points.Add(controls[controls.Count - 1]);
            }
            else
            {
                _points.AddRange(controls);
            }
            _lengths.Clear();
            _total = 0f;
            for (int i = 0; i < _points.Count - 1; i++)
            {
                float len = Distance(_points[i], _points[i + 1]);
                _lengths.Add(len);
                _total += len;
            }
        }

        internal override void Apply(float prevPos, float pos)
        {
            _setter(PointAt(EasedValue(pos)));
        }

        UnityEngine.Vector3 PointAt(float t)
        {
            if (_points.Count == 1 || _total <= 0f) return _points[_points.Count - 1];
            float d = t * _total;
            if (d <= 0f)
                return UnityEngine.Vector3.LerpUnclamped(_points[0], _points[1], _lengths[0] > 0f ? d / _lengths[0] : 0f);
            for (int i = 0; i < _lengths.Count; i++)
            {
                if (d <= _lengths[i] || i == _lengths.Count - 1)
                    return UnityEngine.Vector3.LerpUnclamped(_points[i], _points[i + 1], _lengths[i] > 0f ? d / _lengths[i] : 1f);
                d -= _lengths[i];
            }
            return _points[_points.Count - 1];
        }

        static UnityEngine.Vector3 CatmullRom(UnityEngine.Vector3 p0, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2, UnityEngine.Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return new UnityEngine.Vector3(
                Cr(p0.x, p1.x, p2.x, p3.x, t, t2, t3),
                Cr(p0.y, p1.y, p2.y, p3.y, t, t2, t3),
                Cr(p0.z, p1.z, p2.z, p3.z, t, t2, t3));
        }

        static float Cr(float a, float b, float c, float d, float t, float t2, float t3)
        {
            return 0.5f * (2f * b + (-a + c) * t + (2f * a - 5f * b + 4f * c - d) * t2 + (-a + 3f * b - 3f * c + d) * t3);
        }

        static float Distance(UnityEngine.Vector3 a, UnityEngine.Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    /// Tweens, intervals and callbacks laid on one timeline.
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public int order;
            public Tween tween;
            public TweenCallback callback;
        }

        /// <summary>
        /// Items enter only through Append, Join, AppendInterval and AppendCallback. DOTween's
        /// Sequence also has Insert, Prepend and InsertCallback, which this stub lacks.
        /// </summary>
        readonly List<Item> _items = new List<Item>();
        float _lastTweenInsertTime;
        int _nextOrder;

        internal Sequence() { }

        internal void AddTween(float at, Tween t)
        {
            if (t == null) return;
            DOTween.Adopt(t, this);
            _items.Add(new Item { at = at, order = _nextOrder++, tween = t });
            _lastTweenInsertTime = at;
            float end = at + t.delay + t.duration;
            if (end > duration) duration = end;
            Sort();
        }

        internal void AddCallback(float at, TweenCallback cb)
        {
            _items.Add(new Item { at = at, order = _nextOrder++, callback = cb });
            if (at > duration) duration = at;
            Sort();
        }

        internal float LastTweenInsertTime { get { return _lastTweenInsertTime; } }

        void Sort()
        {
            _items.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : a.order.CompareTo(b.order));
        }

        internal override void Apply(float prevPos, float pos)
        {
            // The sequence's own ease maps its time; items see the mapped time.
            float p = duration > 0f ? EasedValue(pos) * duration : pos;
            Item[] items = _items.ToArray();
            foreach (Item it in items)
            {
                if (!active) return;
                if (it.callback != null)
                {
                    if (it.at > prevPos && it.at <= p) Fire(it.callback);
                }
                else if (it.tween.active && !it.tween.isComplete && p >= it.at)
                {
                    Tween t = it.tween;
                    if (t.TargetDestroyed()) continue;
                    t.Goto(p - it.at - t.delay < 0f ? 0f : p - it.at - t.delay);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Tween t = _items[i].tween;
                if (t != null) t.Rewind();
            }
            base.Rewind();
        }
    }
}
