// Stand-in for UniWebView 2's web view component (global namespace), written for this project; not UniWebView's code.
using System;
using UnityEngine;

/// <summary>
/// A native web view over the game. No web view exists here: the page asked for is kept, and
/// showing or hiding finishes at once.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedKeyCodeDelegate(UniWebView webView, int keyCode);

    public event ReceivedKeyCodeDelegate OnReceivedKeyCode;

    public string url { get; set; }

    public UniWebViewEdgeInsets insets { get; set; }

    public bool zoomEnable { get; set; }

    public void SetShowSpinnerWhenLoading(bool show)
    {
    }

    public void SetUseWideViewPort(bool use)
    {
    }

    public void Load()
    {
    }

    public bool Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        if (finishAction != null)
        {
            finishAction();
        }
        return true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        if (finishAction != null)
        {
            finishAction();
        }
        return true;
    }
}

/// <summary>
/// Margins of the web view from the screen edges, in points.
/// </summary>
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public static class UniWebViewHelper
{
    public static int screenWidth { get { return Screen.width; } }

    public static int screenHeight { get { return Screen.height; } }
}
