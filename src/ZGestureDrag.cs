/*
 * Reports a drag once the touch has moved at least MoveThreshold from its start, passing the start
 * and current positions. It fires at most once per touch.
 */
using UnityEngine;

public class ZGestureDrag : ZGestureRecognizer2d
{
    private Vector2 _tapBegin;
    private bool _recognizing;

    public ZGestureDrag(GestureType type, GestureRecognized onRecognized)
        : base(type, onRecognized)
    {
    }

    public override void OnTouchBegin(Vector2 position)
    {
        _tapBegin = position;
        _recognizing = true;
    }

    private bool EndDrag(Vector2 position)
    {
        if (Vector2.Distance(_tapBegin, position) >= ZGestureRecognizer2d.MoveThreshold)
        {
            DoRecognized(_tapBegin, position);
            return true;
        }
        return false;
    }

    public override void OnTouchMoved(Vector2 position)
    {
        // Recognition can fire mid-move; after that _recognizing stays false, so neither later
        // moves nor the touch end fire again.
        if (_recognizing && EndDrag(position))
        {
            _recognizing = false;
        }
    }

    public override void OnTouchEnd(Vector2 position)
    {
        if (_recognizing)
        {
            EndDrag(position);
            _recognizing = false;
        }
    }
}
