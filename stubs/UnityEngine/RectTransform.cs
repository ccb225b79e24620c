// Stand-in for the Unity engine's RectTransform (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    /// A Transform laid out as a rectangle inside its parent's rectangle (UI). Nothing is laid out
    /// automatically; the numbers follow Unity's anchor rules so that reads after writes agree.
    /// localPosition.xy = parent rect min + parent rect size * lerp(anchorMin, anchorMax, pivot) + anchoredPosition.
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _pivot = new Vector2(0.5f, 0.5f);
        Vector2 _sizeDelta = new Vector2(100f, 100f);
        Vector2 _anchoredPosition;

        internal RectTransform() { }

        Rect ParentRect()
        {
            RectTransform p = _parent as RectTransform;
            return p is null ? new Rect(0, 0, 0, 0) : p.rect;
        }

        Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float fx = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
            float fy = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
            return new Vector2(pr.x + pr.width * fx, pr.y + pr.height * fy);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference();
            return new Vector3(r.x + _anchoredPosition.x, r.y + _anchoredPosition.y, _localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            Vector2 r = AnchorReference();
            _anchoredPosition = new Vector2(v.x - r.x, v.y - r.y);
            _localPosition = new Vector3(0, 0, v.z);
        }

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; hasChanged = true; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(_anchoredPosition.x, _anchoredPosition.y, _localPosition.z); }
            set { _anchoredPosition = new Vector2(value.x, value.y); _localPosition = new Vector3(0, 0, value.z); hasChanged = true; }
        }

        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
        public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }

        Vector2 Size()
        {
            Rect pr = ParentRect();
            return new Vector2(pr.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x,
                               pr.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y);
        }

        /// The rectangle in local space, relative to the pivot.
        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-_pivot.x * s.x, -_pivot.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(_anchoredPosition.x - _sizeDelta.x * _pivot.x, _anchoredPosition.y - _sizeDelta.y * _pivot.y); }
            set
            {
                Vector2 cur = offsetMin;
                float dx = value.x - cur.x, dy = value.y - cur.y;
                _sizeDelta = new Vector2(_sizeDelta.x - dx, _sizeDelta.y - dy);
                _anchoredPosition = new Vector2(_anchoredPosition.x + dx * (1 - _pivot.x), _anchoredPosition.y + dy * (1 - _pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(_anchoredPosition.x + _sizeDelta.x * (1 - _pivot.x), _anchoredPosition.y + _sizeDelta.y * (1 - _pivot.y)); }
            set
            {
                Vector2 cur = offsetMax;
                float dx = value.x - cur.x, dy = value.y - cur.y;
                _sizeDelta = new Vector2(_sizeDelta.x + dx, _sizeDelta.y + dy);
                _anchoredPosition = new Vector2(_anchoredPosition.x + dx * _pivot.x, _anchoredPosition.y + dy * _pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect pr = ParentRect();
            if (axis == Axis.Horizontal) _sizeDelta = new Vector2(size - pr.width * (_anchorMax.x - _anchorMin.x), _sizeDelta.y);
            else _sizeDelta = new Vector2(_sizeDelta.x, size - pr.height * (_anchorMax.y - _anchorMin.y));
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            if (edge == Edge.Left || edge == Edge.Right)
            {
                _anchorMin = new Vector2(anchor, _anchorMin.y);
                _anchorMax = new Vector2(anchor, _anchorMax.y);
                _sizeDelta = new Vector2(size, _sizeDelta.y);
                float p = end ? -inset - size * (1 - _pivot.x) : inset + size * _pivot.x;
                _anchoredPosition = new Vector2(p, _anchoredPosition.y);
            }
            else
            {
                _anchorMin = new Vector2(_anchorMin.x, anchor);
                _anchorMax = new Vector2(_anchorMax.x, anchor);
                _sizeDelta = new Vector2(_sizeDelta.x, size);
                float p = end ? -inset - size * (1 - _pivot.y) : inset + size * _pivot.y;
                _anchoredPosition = new Vector2(_anchoredPosition.x, p);
            }
        }

        /// Corners in local space: bottom-left, top-left, top-right, bottom-right.
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.x, r.y, 0f);
            fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0f);
            fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0f);
            fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }
    }
}
