/*
 * Base for touch gesture recognisers: a caller builds one through CreateGesture and feeds it
 * begin, move and end positions. Each subclass decides when to call DoRecognized, which forwards
 * the gesture type and two positions to the callback.
 */
using UnityEngine;

public abstract class ZGestureRecognizer2d
{
    public enum GestureType
    {
        TAP, DOUBLE_TAP, DRAG, SLIDE,
    }

    public delegate void GestureRecognized(GestureType type, Vector2 param1, Vector2 param2);
    private GestureType _type;
    protected GestureRecognized _onRecognized;

    public static ZGestureRecognizer2d CreateGesture(GestureType type, GestureRecognized onRecognized)
    {
        switch (type)
        {
            case GestureType.TAP:
                return new ZGestureTap(type, onRecognized);
            case GestureType.DOUBLE_TAP:
                return new ZGestureDoubleTap(type, onRecognized);
            case GestureType.DRAG:
                return new ZGestureDrag(type, onRecognized);
            case GestureType.SLIDE:
                return new ZGestureSlide(type, onRecognized);
            default:
                // Any value outside the four defined types yields null.
                return null;
        }
    }

    public ZGestureRecognizer2d(GestureType type, GestureRecognized onRecognized)
    {
        _type = type;
        _onRecognized = onRecognized;
    }

    public abstract void OnTouchBegin(Vector2 position);
    public abstract void OnTouchMoved(Vector2 position);
    public abstract void OnTouchEnd(Vector2 position);

    protected void DoRecognized(Vector2 param1, Vector2 param2)
    {
        // A null callback makes recognition a silent no-op.
        if (_onRecognized != null)
            _onRecognized(_type, param1, param2);
    }

    /// <summary>
    /// Distance in the same units as the touch positions; because the field is static, every
    /// recognizer shares it.
    /// </summary>
    protected static int MoveThreshold = 30;
    /// <summary>
    /// Maximum gap in seconds, measured with Time.time, between the two taps of a double tap.
    /// </summary>
    protected static float DoubleTapThreshold = 0.5f;
}
