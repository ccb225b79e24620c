/**
*
*  类用来控制，主要包括：触摸
*
*/

using DigitalRubyShared;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns raw Unity touch input into single-finger and two-finger began, moved and ended events each
/// frame, on top of the scale and rotate gestures of its base class.
/// </summary>
public class TouchController : ZGestureRecognizer
{
    /// <summary>
    /// Set only when a mouse press begins and is not filtered out, so the drag and release of a
    /// filtered press are ignored.
    /// </summary>
    private bool m_bTouching;                                                // 判断触摸状态
    /// <summary>
    /// In UI_MODE, presses over UI are still reported; in the default COMMON_MODE they are dropped.
    /// </summary>
    private MODE m_mode;

    private GraphicRaycaster uiRaycaster;


    public delegate void SingleTouchBegan(Vector2 vec);

    public delegate void SingleTouchMoved(Vector2 vec, float xdir, float ydir);

    public delegate void SingleTouchEnd(Vector2 vec);

    public delegate void MultiTouchBegan(Vector2 vec1, Vector2 vec2);

    public delegate void MultiTouchMoved(Vector2 vec1, Vector2 vec2);

    public delegate void MultiTouchEnd(Vector2 vec1, Vector2 vec2);

    public event SingleTouchBegan OnSingleTouchBegan;

    public event SingleTouchMoved OnSingleTouchMoved;

    public event SingleTouchEnd OnSingleTouchEnd;

    public event MultiTouchBegan OnMultiTouchBegan;

    public event MultiTouchMoved OnMultiTouchMoved;

    public event MultiTouchEnd OnMultiTouchEnd;

    /**
    *  @brief 设置操作模式
    **/
    public void SetMode(MODE m)
    {
        m_mode = m;
    }

    public void Update()
    {
        // Looks up the object named Canvas each frame until it is found, then keeps its
        // GraphicRaycaster for UI hit tests.
        if (uiRaycaster == null)
        {
            GameObject canvasGO = GameObject.Find("Canvas");
            if (canvasGO != null)
            {
                uiRaycaster = canvasGO.GetComponent<GraphicRaycaster>();
            }
        }

        DeviceTouchCheck();
    }

    public enum MODE
    {
        COMMON_MODE = 0,
        UI_MODE,
    }

    // 检查Editor状态
    private void EditorTouchCheck()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The over-UI test uses the cached raycaster, which stays null until a Canvas has been
            // found.
            if (m_mode != MODE.UI_MODE && GameUtils.IsPointerOverUIObject(uiRaycaster))
            {
                return;
            }

            m_bTouching = true;
            if (OnSingleTouchBegan != null)
            {
                OnSingleTouchBegan(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (!m_bTouching)
            {
                return;
            }

            if (OnSingleTouchMoved != null)
            {
                // Drag direction comes from the Mouse X and Mouse Y axes rather than from a pixel
                // delta.
                OnSingleTouchMoved(Input.mousePosition, Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (!m_bTouching)
            {
                return;
            }

            if (OnSingleTouchEnd != null)
            {
                OnSingleTouchEnd(Input.mousePosition);
            }

            m_bTouching = false;
        }
    }

    // 检查手机上的动作
    private void DeviceTouchCheck()
    {
        // Exactly one touch drives the single-touch events. Unlike the mouse path, no began state
        // is tracked, so moved and ended events fire even when the began event was filtered as
        // being over UI.
        if (Input.touchCount == 1)
        {
            Vector2 posStart = Input.GetTouch(0).position;

            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:
                    if (m_mode != MODE.UI_MODE && GameUtils.IsPointerOverUIObject(uiRaycaster))
                    {
                        return;
                    }

                    if (OnSingleTouchBegan != null)
                    {
                        OnSingleTouchBegan(posStart);
                    }
                    break;
                case TouchPhase.Moved:
                    if (OnSingleTouchMoved == null)
                    {
                        break;
                    }

                    // xdir and ydir are the touch's movement in screen pixels since the previous
                    // frame, while the position passed is the current one.
                    Vector2 posMove = Input.GetTouch(0).deltaPosition;
                    OnSingleTouchMoved(posStart, posMove.x, posMove.y);
                    break;
                case TouchPhase.Ended:
                    if (OnSingleTouchEnd == null)
                    {
                        break;
                    }

                    OnSingleTouchEnd(posStart);
                    break;
                // Stationary and Canceled touches raise nothing, so a cancelled touch never gets
                // an end event.
                default:
                    break;
            }
        }
        else if (Input.touchCount > 1)
        {
            // Only the first two touches are used, however many touches there are.
            Vector2 posStart = Input.GetTouch(0).position;
            Vector2 posEnd = Input.GetTouch(1).position;

            // Began takes priority over Moved, and Moved over Ended: if touch 0 moves while touch
            // 1 begins in the same frame, only OnMultiTouchBegan fires.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                if (OnMultiTouchBegan != null)
                {
                    OnMultiTouchBegan(posStart, posEnd);
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                if (OnMultiTouchMoved != null)
                {
                    OnMultiTouchMoved(posStart, posEnd);
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                if (OnMultiTouchEnd != null)
                {
                    OnMultiTouchEnd(posStart, posEnd);
                }
            }
        }
    }
}
