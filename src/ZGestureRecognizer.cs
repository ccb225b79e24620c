/*
 * Sets up pinch-scale and two-finger rotate recognizers on the shared FingersScript instance and
 * re-raises them as events while they execute. Awake creates the FingersScript singleton from the
 * prefab if needed, so Instance exists when Start registers both gestures. Start also lets the two
 * gestures run at the same time.
 */
using DigitalRubyShared;
using System.Collections.Generic;
using UnityEngine;

public class ZGestureRecognizer : ZComponentBase
{
    public delegate void ToRotateGesture(RotateGestureRecognizer gesture, ICollection<GestureTouch> touches);
    public delegate void ToScaleGesture(float scaleMultiplier, float focusX, float focusY);

    public GameObject FingersScriptPrefab;
    private RotateGestureRecognizer rotateGesture;
    private ScaleGestureRecognizer scaleGesture;

    public event ToScaleGesture OnScaleGesture;

    public event ToRotateGesture OnRotateGesture;

    private void Awake()
    {
        FingersScript.CreateSingletonFromPrefabIfNeeded(FingersScriptPrefab);
    }

    private void Start()
    {
        CreateScaleGesture();
        CreateRotateGesture();

        scaleGesture.AllowSimultaneousExecution(rotateGesture);
    }

    private void OnEnable()
    {
        // Enabling or disabling this component toggles the shared FingersScript.Instance component
        // itself, not only this object's gestures.
        if (FingersScript.Instance != null)
        {
            FingersScript.Instance.enabled = true;
        }
    }

    private void OnDisable()
    {
        if (FingersScript.Instance != null)
        {
            FingersScript.Instance.enabled = false;
        }
    }

    private void RotateGestureCallback(GestureRecognizer gesture, ICollection<GestureTouch> touches)
    {
        // Forwards only while the gesture is Executing, and passes the recognizer itself to
        // handlers.
        if (gesture.State == GestureRecognizerState.Executing && OnRotateGesture != null && gesture == rotateGesture)
        {
            OnRotateGesture(rotateGesture, touches);
        }
    }

    private void CreateRotateGesture()
    {
        rotateGesture = new RotateGestureRecognizer();
        rotateGesture.Updated += RotateGestureCallback;

        FingersScript.Instance.AddGesture(rotateGesture);
    }

    private void ScaleGestureCallback(GestureRecognizer gesture, ICollection<GestureTouch> touches)
    {
        if (gesture.State == GestureRecognizerState.Executing && OnScaleGesture != null)
        {
            // Scale handlers receive the multiplier for this update and the recognizer's focus
            // coordinates.
            OnScaleGesture(scaleGesture.ScaleMultiplier, scaleGesture.FocusX, scaleGesture.FocusY);
        }
    }

    private void CreateScaleGesture()
    {
        scaleGesture = new ScaleGestureRecognizer();
        scaleGesture.Updated += ScaleGestureCallback;

        FingersScript.Instance.AddGesture(scaleGesture);
    }
}
