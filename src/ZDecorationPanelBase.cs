/*
 * Base for a decoration panel that is placed beside a furniture group, shows one of two pointer
 * triangles, and is shown or hidden with optional animation clips. The positioning methods measure
 * the movable panel, the group view and this component's own rect, all in this component's
 * RectTransform space, and then set movable's local position. Subclasses call them with their own
 * triangle objects. PlayHideAnimation shares the _isClosing flag with its completion delegate, so
 * a hide request that arrives while another is running is ignored.
 */
using UnityEngine;

/// <summary>
/// feeling like a bundle cover (like a cd box)
/// </summary>
public class ZDecorationPanelBase : ZComponentBase
{
    /// <summary>
    /// game object that actually appear and disappear
    /// used mainly in probablilty of bounds adjusting
    /// </summary>
    public GameObject movable;

    /// <summary>
    /// Both clips are optional: with no appearAnimation, PlayShowAnimation does nothing, and with
    /// no disappearAnimation the panel hides at once.
    /// </summary>
    public AnimationClip appearAnimation;
    public AnimationClip disappearAnimation;

    /// <summary>
    /// Set from the start of a hide until that hide completes; PlayHideAnimation returns early
    /// while it is set.
    /// </summary>
    protected bool _isClosing;

    /// <summary>
    /// We need to know the bound of the rooms,
    /// Otherwise this decoration panel may be out of the room
    /// </summary>
    protected void InitPositionLeftRight(ZFurnitureGroupView view, GameObject leftTriangle, GameObject rightTriangle)
    {
        RectTransform movableRectTransform = movable.GetComponent<RectTransform>();
        // convert anchor based to posivitle based
        RectTransform thisTopRectTransform = this.GetComponent<RectTransform>();

        // All three rects are in this component's space, and the room bound is this panel's own
        // rect, so the rects can be compared directly.
        Rect rectTransperentPanel = GameUtils.GetRelativeBoundRect(thisTopRectTransform, movableRectTransform);
        Rect rectFurGroup = view.GetBoundRect(thisTopRectTransform);
        Rect rectRoom = GameUtils.GetRelativeBoundRect(thisTopRectTransform, thisTopRectTransform);

        // The larger-x side is used when the group's right edge plus the panel width plus a
        // 20-unit margin stays inside the room. For example, with group x 100, width 200, panel
        // width 300 and room max x 700, the test gives 620 < 700, so the panel's centre goes to
        // 300 + 150 = 450.
        if (rectFurGroup.x + rectFurGroup.width + rectTransperentPanel.width + 20 < rectRoom.max.x)
        {
            leftTriangle.SetActive(true);
            rightTriangle.SetActive(false);
            movableRectTransform.localPosition = new Vector3(rectFurGroup.x + rectFurGroup.width + rectTransperentPanel.width / 2, rectFurGroup.y + rectFurGroup.height / 2, 0);
        }
        else
        {
            // Otherwise the panel's centre goes to the group's x minus half the panel width (100 -
            // 150 = -50 in the example); in both cases it is centred vertically on the group.
            leftTriangle.SetActive(false);
            rightTriangle.SetActive(true);
            movableRectTransform.localPosition = new Vector3(rectFurGroup.x - rectTransperentPanel.width / 2, rectFurGroup.y + rectFurGroup.height / 2, 0);
        }
    }

    protected void InitPositionTopBottom(ZFurnitureGroupView view, GameObject topTriangle, GameObject bottomTriangle)
    {
        RectTransform movableRectTransform = movable.GetComponent<RectTransform>();
        // convert anchor based to posivitle based
        RectTransform thisTopRectTransform = this.GetComponent<RectTransform>();

        Rect rectTransperentPanel = GameUtils.GetRelativeBoundRect(thisTopRectTransform, movableRectTransform);
        Rect rectFurGroup = view.GetBoundRect(thisTopRectTransform);
        Rect rectRoom = GameUtils.GetRelativeBoundRect(thisTopRectTransform, thisTopRectTransform);

        Transform triangleTransform;

        // The first choice is the group's yMin side, used when the panel plus 10 units fits
        // between the group's yMin and the room's yMin.
        if (rectFurGroup.yMin - rectTransperentPanel.height - 10 >= rectRoom.yMin)
        {
            topTriangle.gameObject.SetActive(true);
            bottomTriangle.gameObject.SetActive(false);
            triangleTransform = topTriangle.transform;

            // idealY is half a panel plus 50 units in from the room's yMin edge. Max places the
            // panel 50 units past the group's edge, unless that would bring it nearer the room
            // edge than idealY.
            var idealY = rectRoom.yMin + ((rectTransperentPanel.height / 2) + 50);
            movableRectTransform.localPosition = new Vector3(rectFurGroup.x + rectFurGroup.width / 2, Mathf.Max(idealY, rectFurGroup.yMin - rectTransperentPanel.height / 2 - 50), 0);
        }
        else if (rectFurGroup.yMax + rectTransperentPanel.height + 10 <= rectRoom.yMax)
        {
            topTriangle.gameObject.SetActive(false);
            bottomTriangle.gameObject.SetActive(true);
            triangleTransform = bottomTriangle.transform;

            // taking bottom button group and transparent panel height into account
            var idealY = rectRoom.yMax - ((rectTransperentPanel.height / 2) + 70);
            // Min mirrors the yMin case, but the inset from the room's yMax edge is 70 units
            // instead of 50.
            movableRectTransform.localPosition = new Vector3(rectFurGroup.x + rectFurGroup.width / 2, Mathf.Min(idealY, rectFurGroup.yMax + rectTransperentPanel.height / 2 + 50), 0);
        }
        else
        {
            // Neither side fits, so the panel is pinned 10 units inside the room's yMin edge with
            // the top triangle shown, and it may overlap the group.
            topTriangle.gameObject.SetActive(true);
            bottomTriangle.gameObject.SetActive(false);
            triangleTransform = topTriangle.transform;
            movableRectTransform.localPosition = new Vector3(rectFurGroup.x + rectFurGroup.width / 2, rectRoom.yMin + rectTransperentPanel.height / 2 + 10, 0);
        }

        // The horizontal clamp keeps the panel at least 20 units inside both room sides. Both
        // tests read the unclamped x, so if the panel is wider than the room minus 40, the
        // max-side rule runs last and wins.
        Vector3 movablePosition = movableRectTransform.localPosition;
        Vector3 movableTargetPosition = movablePosition;
        Vector3 triangleTargetPosition = triangleTransform.localPosition;
        if (movablePosition.x - rectTransperentPanel.width / 2 < rectRoom.min.x + 20)
        {
            movableTargetPosition.x = rectRoom.min.x + 20 + rectTransperentPanel.width / 2;
        }
        if (movablePosition.x + rectTransperentPanel.width / 2 > rectRoom.max.x - 20)
        {
            movableTargetPosition.x = rectRoom.max.x - 20 - rectTransperentPanel.width / 2;
        }
        // The triangle's x is set to the opposite of the panel's shift. For example, with room min
        // x -400, panel width 200 and panel x -350, the left edge -450 is below -380, so the panel
        // moves to -280 and the triangle x becomes -70.
        triangleTargetPosition.x = movablePosition.x - movableTargetPosition.x;
        movableRectTransform.localPosition = movableTargetPosition;
        triangleTransform.localPosition = triangleTargetPosition;
    }

    public void PlayShowAnimation()
    {
        // Nothing plays when no appear clip is set, and no completion delegate is passed.
        if (appearAnimation != null)
        {
            PlayAnimation(appearAnimation.name, null);
        }
    }

    public void PlayHideAnimation( System.Action callback )
    {
        // A hide already in progress swallows this call, and this call's callback is never
        // invoked.
        if (_isClosing)
        {
            return;
        }

        _isClosing = true;
        // With no disappear clip, the panel is deactivated at once and the callback runs
        // immediately.
        if (disappearAnimation != null)
        {
            PlayAnimation(disappearAnimation.name, delegate
             {
                 // The flag is cleared before the null check, so a later hide can still start even
                 // if the object was destroyed.
                 _isClosing = false;
                 // This uses Unity's overloaded null check: if the component was destroyed during
                 // the clip, both the deactivation and the callback are skipped.
                 if (this != null)
                 {
                     gameObject.SetActive(false);

                     if (callback != null)
                     {
                         callback();
                     }
                 }
             });
        }
        else
        {
            _isClosing = false;
            gameObject.SetActive(false);

            if (callback != null)
            {
                callback();
            }
        }
    }
}
