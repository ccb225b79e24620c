/*
 * Recognises two short taps at nearly the same spot within DoubleTapThreshold seconds and reports
 * the second tap's start position.
 */
using UnityEngine;

public class ZGestureDoubleTap : ZGestureRecognizer2d
{
    private bool _recognizing = false;
    private Vector2 _tapBegin;
    private Vector2 _lastTap;
    private float _lastTapTime;

    public ZGestureDoubleTap(GestureType type, GestureRecognized onRecognized)
        : base(type, onRecognized)
    {
    }

    public override void OnTouchBegin(UnityEngine.Vector2 position)
    {
        _recognizing = true;
        _tapBegin = position;
    }

    public override void OnTouchMoved(UnityEngine.Vector2 position)
    {
        if (!_recognizing) return;
        // Moving more than MoveThreshold from the touch start turns the touch into something other
        // than a tap.
        if (Vector2.Distance(position, _tapBegin) > MoveThreshold)
        {
            _recognizing = false;
        }
    }

    public override void OnTouchEnd(UnityEngine.Vector2 position)
    {
        if (!_recognizing) return;
        if (Vector2.Distance(position, _tapBegin) > MoveThreshold)
        {
            _recognizing = false;
            return;
        }

        // Example: a first tap at time 2.0 stores _lastTapTime 2.0, and a second ending at 2.3
        // falls within 0.5 seconds, so it fires if it began within 30 units of the first.
        if (Time.time - _lastTapTime < DoubleTapThreshold)
        {
            if (Vector2.Distance(_lastTap, _tapBegin) <= MoveThreshold)
            {
                DoRecognized(_tapBegin, Vector2.zero);
            }
            // Zeroing the time makes a third quick tap start a new pair instead of firing again.
            _lastTapTime = 0.0f;
        }
        else
        {
            _lastTap = _tapBegin;
            _lastTapTime = Time.time;
        }
        _recognizing = false;
    }
}
