/*
 * Recognises a single tap, a touch that never strays more than MoveThreshold from where it began,
 * and reports it at its start position when the touch ends.
 */
using UnityEngine;

public class ZGestureTap : ZGestureRecognizer2d
{
    private bool _recognizing = false;
    private Vector2 _tapBegin;

    public ZGestureTap(GestureType type, GestureRecognized onRecognized)
        : base(type, onRecognized)
    {
    }

    public override void OnTouchBegin(UnityEngine.Vector2 position)
    {
        _tapBegin = position;
        _recognizing = true;
    }

    public override void OnTouchMoved(UnityEngine.Vector2 position)
    {
        if (!_recognizing) return;
        // Once the touch strays, the rest of it is ignored until the next OnTouchBegin re-arms
        // recognition.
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
        DoRecognized(_tapBegin, Vector2.zero);
        _recognizing = false;
    }
}
