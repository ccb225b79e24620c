/*
 * Reports every move of the touch as a slide, passing the current position and a zero second
 * value, with no threshold or state.
 */
using UnityEngine;

public class ZGestureSlide : ZGestureRecognizer2d
{
    public ZGestureSlide(GestureType type, GestureRecognized onRecognized)
        : base(type, onRecognized)
    {
    }

    public override void OnTouchBegin(Vector2 position)
    {
    }

    public override void OnTouchMoved(Vector2 position)
    {
        DoRecognized(position, Vector2.zero);
    }

    public override void OnTouchEnd(Vector2 position)
    {
    }
}
