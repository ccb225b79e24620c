// Stand-in for DigitalRuby's Fingers gesture recognizers (DigitalRubyShared), written for this project; not DigitalRuby's code.
using System.Collections.Generic;

namespace DigitalRubyShared
{
    /// A touch as a gesture sees it.
    public struct GestureTouch
    {
    }

    /// Recognizes a gesture from the touches FingersScript passes on. There is no multi-touch
    /// input here, so a gesture stays Possible and Updated is not raised.
    public class GestureRecognizer
    {
        private readonly List<GestureRecognizer> _simultaneous = new List<GestureRecognizer>();

        public GestureRecognizerState State { get; protected set; }

        public event GestureRecognizerUpdated Updated;

        public void AllowSimultaneousExecution(GestureRecognizer other)
        {
            if (other != null && !_simultaneous.Contains(other))
            {
                _simultaneous.Add(other);
            }
        }
    }

    public class ScaleGestureRecognizer : GestureRecognizer
    {
        public float ScaleMultiplier { get; protected set; } = 1f;
        public float FocusX { get; protected set; }
        public float FocusY { get; protected set; }
    }

    public class RotateGestureRecognizer : GestureRecognizer
    {
    }
}
