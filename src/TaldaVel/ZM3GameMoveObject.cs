/*
 * Holds a simple movable object with a sprite whose order can be set, plus DOTween helpers for
 * transforms. The Vector2 moves change only x and y. The Bézier moves tween a parameter t from 0
 * to 1 and set the position on every update. Both curves start from wherever the transform is when
 * the call is made.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZM3GameMoveObject : ZComponentBase
    {
        public Transform transform;
        public SpriteRenderer icon;

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void SetOrderLay(int order)
        {
            icon.sortingOrder = order;
        }
    }

    
    public static class ZDGTweeningExtension
    {
        public static Tweener DOLocalMove(this Transform tr, Vector2 endValue, float duration)
        {
            // Keeps the current z and replaces only x and y, so a 2D target does not flatten
            // depth.
            Vector3 endValue3 = tr.localPosition;
            endValue3.x = endValue.x;
            endValue3.y = endValue.y;
            return tr.DOLocalMove(endValue3, duration, false);
        }

        public static Tweener DOMove(this Transform tr, Vector2 endValue, float duration)
        {
            Vector3 endValue3 = tr.position;
            endValue3.x = endValue.x;
            endValue3.y = endValue.y;
            return tr.DOMove(endValue3, duration, false);
        }

        public static Tweener DoBezier(this Transform tr, Vector3 controlPos, Vector3 endPos, float duration, Space relativeTo = Space.World)
        {
            float t = 0.0f;
            // The start point is captured when the call is made, in world or local space depending
            // on relativeTo. Control and end points must be in that same space.
            Vector3 P0 = (relativeTo == Space.World) ? tr.position : tr.localPosition;
            Vector3 P1 = controlPos;
            Vector3 P2 = endPos;
            return DOTween.To(() => t, (param) =>
            {
                t = param;
                // Quadratic Bézier: for example, t = 0.5 gives 0.25·P0 + 0.5·P1 + 0.25·P2.
                Vector3 tr_pos = ((1 - t) * (1 - t)) * P0 + 2 * t * (1 - t) * P1 + (t * t) * P2;
                if(relativeTo == Space.World)
                    tr.position = tr_pos;
                else
                    tr.localPosition = tr_pos;
            }, 1.0f, duration);
        }

        //P1, P2为坐标控制点 v3P3为结束点
        public static Tweener DoBezier(this Transform tr, Vector3 controlPos1, Vector3 controlPos2, Vector3 endPos, float duration, Space relativeTo = Space.World)
        {
            float t = 0.0f;
            Vector3 P0 = (relativeTo == Space.World) ? tr.position : tr.localPosition;
            Vector3 P1 = controlPos1;
            Vector3 P2 = controlPos2;
            Vector3 P3 = endPos;
            return DOTween.To(() => t, (param) =>
            {
                t = param;
                // Cubic Bézier with weights (1−t)^3, 3t(1−t)^2, 3t^2(1−t) and t^3. At t = 0.5 the
                // weights are 0.125, 0.375, 0.375 and 0.125.
                Vector3 tr_pos = ((1 - t) * (1 - t) * (1 - t)) * P0 + 3 * t * (1 - t) * (1 - t) * P1 + (3 * (1 - t) * t * t) * P2 + (t * t * t) * P3;
                if (relativeTo == Space.World)
                    tr.position = tr_pos;
                else
                    tr.localPosition = tr_pos;
            }, 1.0f, duration);
        }
    }
}
