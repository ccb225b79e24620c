// Stand-in for DOTween's shortcut extensions on Unity components (DG.Tweening), written for this project; not DOTween's code.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// Tweens of a component's own properties; the component is the tween's target, so the tween
    /// dies with it and DOTween.Kill(component) finds it.
    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping) { return snapping ? (float)System.Math.Round(v) : v; }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }

        static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Track(() => target.position, x => target.position = Snap(x, snapping), endValue, duration, Vector3.LerpUnclamped).SetTarget(target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Track(() => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration, Vector3.LerpUnclamped).SetTarget(target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Track(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = Snap(y, snapping);
                target.localPosition = p;
            }, endValue, duration, Mathf.LerpUnclamped).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Track(() => target.localScale, x => target.localScale = x, endValue, duration, Vector3.LerpUnclamped).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// Turns the local euler angles to `endValue` the short way round (RotateMode.Fast).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Track(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, (a, b, t) =>
            {
                b = new Vector3(a.x + ShortAngle(b.x - a.x), a.y + ShortAngle(b.y - a.y), a.z + ShortAngle(b.z - a.z));
                return Vector3.LerpUnclamped(a, b, t);
            }).SetTarget(target);
        }

        static float ShortAngle(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // In this stub, pathMode, resolution and gizmoColor are ignored. In DOTween,
            // resolution sets how finely a CatmullRom path is subdivided, pathMode sets how the
            // target is oriented when it looks along the path, and gizmoColor colours the path's
            // editor gizmo.
            return DOTween.TrackPath(() => target.position, x => target.position = x, path, duration, pathType).SetTarget(target);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // The same three arguments go unused here as in DOPath.
            return DOTween.TrackPath(() => target.localPosition, x => target.localPosition = x, path, duration, pathType).SetTarget(target);
        }

        // ---- UI and renderers ----

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Track(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Mathf.LerpUnclamped).SetTarget(target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Track(() => target.color, x => target.color = x, endValue, duration, LerpColor).SetTarget(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Track(() => target.alpha, x => target.alpha = x, endValue, duration, Mathf.LerpUnclamped).SetTarget(target);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Track(() => target.color, x => target.color = x, endValue, duration, LerpColor).SetTarget(target);
        }

        /// Completes every tween whose target is this component.
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.CompleteByTarget(target, withCallbacks);
        }
    }
}
