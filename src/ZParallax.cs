/*
 * Scrolls a set of layers horizontally, each at its own fraction of the step, to give a parallax
 * effect driven by single-touch events from a TouchController. Drags move the layers directly, and
 * a quick release gives momentum that Update decays by damping each frame. Once the scroll is at
 * rest, Update eases the reference layer back inside its normal range. A reference transform and
 * its hard limits bound every move, and layer triggers start or stop as their colliders enter or
 * leave the camera frustum.
 */
using System;
using UnityEngine;

public class ZParallax : MonoBehaviour
{
    [Serializable]
    public class ParallaxLayer
    {
        /// <summary>
        /// The layer moves by moveSpeed times each scroll step, so 1 moves fully and 0 stays put.
        /// </summary>
        public Transform tran;
        [Range(0.0f, 1.0f)]
        public float moveSpeed;
        /// <summary>
        /// Checked against the camera frustum after every move of this layer.
        /// </summary>
        public ZParallaxTrigger[] triggers;
    }

    [Serializable]
    public class ParallaxRange
    {
        /// <summary>
        /// Transform whose local x is checked against the limits; it should be one of the layer
        /// transforms so Awake can copy its speed.
        /// </summary>
        public Transform reff;
        /// <summary>
        /// Hard bounds that no move can pass; normalMinX and normalMaxX are the softer bounds
        /// Update eases back to when the scroll is at rest.
        /// </summary>
        public float maxX;
        public float normalMaxX;
        public float minX;
        public float normalMinX;
        /// <summary>
        /// Copied in Awake from the layer whose transform is reff, and stays 0 if none matches.
        /// </summary>
        [HideInInspector]
        public float moveSpeed;
    }



    public TouchController touch;

    /// <summary>
    /// Global multiplier on every layer step; the limit checks and CenterTo divide by it, so it
    /// must not be zero.
    /// </summary>
    public float speed = 1.0f;
    /// <summary>
    /// Subtracted from the momentum speed every frame, and momentum stops once the speed no longer
    /// exceeds half of it.
    /// </summary>
    public float damping = 80.0f;
    public Camera cam;
    public bool momentum = true;
    public ParallaxLayer[] layers;
    public ParallaxRange range;

    private bool drag;
    private Vector2 beginMouse = Vector2.zero;
    private Vector2 endMouse = Vector2.zero;
    private float beginTime;
    private float endTime;
    /// <summary>
    /// Reference density; touch deltas are scaled by the square of this value over the screen dpi.
    /// </summary>
    private float dpi = 129;
    private float factor = 1.0f;
    /// <summary>
    /// Frustum planes are captured once in Awake, so later camera moves do not affect trigger
    /// checks.
    /// </summary>
    private Plane[] planes;


    /// <summary>
    /// Guards against subscribing the touch handlers twice or removing handlers that were never
    /// added.
    /// </summary>
    private bool registed;


    /// <summary>
    /// Momentum velocity along x in world units per second; y is always zero.
    /// </summary>
    private Vector2 V;
    /// <summary>
    /// Time of the last release or momentum step; Clamp uses the seconds since then as its lerp
    /// weight.
    /// </summary>
    private float lerpTime;

    void Awake()
    {
        // Example: on a 258 dpi screen the ratio is 0.5 and the factor becomes 0.25; when dpi is
        // unknown (0) the factor stays 1.
        factor = Screen.dpi > 0 ? dpi / Screen.dpi : 1.0f;
        factor *= factor;
        for (int i = 0; i < layers.Length; ++i)
        {
            ParallaxLayer layer = layers[i];
            if (layer.tran == range.reff)
            {
                range.moveSpeed = layer.moveSpeed;
            }
        }
        if (cam != null)
        {
            planes = GeometryUtility.CalculateFrustumPlanes(cam);
        }
    }

    void Start()
    {
        RegisterTouch();
    }

    void OnDisable()
    {
        // Clearing drag lets Update resume momentum and easing after the component is re-enabled.
        drag = false;
        beginMouse = Vector2.zero;
        endMouse = Vector2.zero;
    }

    void OnDestroy()
    {
        UnregisterTouch();
    }

    public void RegisterTouch()
    {
        if (touch != null)
        {
            if (!registed)
            {
                registed = true;
                touch.OnSingleTouchMoved += OnSingleTouchMoved;
                touch.OnSingleTouchBegan += OnSingleTouchBegan;
                touch.OnSingleTouchEnd += OnSingleTouchEnd;
            }
        }
    }

    public void UnregisterTouch()
    {
        if (touch != null)
        {
            if (registed)
            {
                registed = false;
                touch.OnSingleTouchMoved -= OnSingleTouchMoved;
                touch.OnSingleTouchBegan -= OnSingleTouchBegan;
                touch.OnSingleTouchEnd -= OnSingleTouchEnd;
            }
        }
    }

    public void OnSingleTouchBegan(Vector2 vec)
    {
        // Events still arrive while disabled because the subscription stays, and these checks
        // ignore them.
        if (!enabled) return;
        beginMouse = vec;
        beginTime = Time.time;
    }

    public void OnSingleTouchEnd(Vector2 vec)
    {
        if (!enabled) return;
        drag = false;
        endMouse = vec;
        endTime = Time.time;

        // The fling velocity comes from the begin and end positions and times, and Update uses it
        // only if the touch lasted under 0.3 seconds.
        V = CalculateMove(beginMouse, endMouse);
        lerpTime = Time.time;
    }

    public void OnSingleTouchMoved(Vector2 vec, float xDir, float yDir)
    {
        if (!enabled) return;
        // While the finger is down, setting drag keeps Update from running momentum and easing.
        drag = true;
        // Only horizontal motion is used, and the delta is scaled by the dpi factor.
        var move = new Vector3(xDir * factor, 0.0f, 0.0f);
        Move(move);
    }

    private void Move(Vector3 move)
    {
        Vector3 position = range.reff.localPosition;

        // If the reference would pass maxX, the step shrinks so reff lands exactly on it and
        // momentum is cancelled. Example: reff at 9, maxX 10, range speed 0.5, speed 1 and step 4
        // would reach 11, so the step becomes (10-9)/0.5 = 2.
        if (position.x + range.moveSpeed * move.x * speed >= range.maxX)
        {
            move.x = (range.maxX - range.reff.localPosition.x) / (range.moveSpeed * speed);
            V = Vector2.zero;
        }
        if (position.x + range.moveSpeed * move.x * speed <= range.minX)
        {
            move.x = (range.minX - range.reff.localPosition.x) / (range.moveSpeed * speed);
            V = Vector2.zero;
        }


        for (int i = 0; i < layers.Length; ++i)
        {
            var layer = layers[i];
            if (layer.tran != null)
            {
                // Each layer moves by the step times its own moveSpeed and the global speed, so
                // slower layers appear farther away.
                layer.tran.localPosition += move * layer.moveSpeed * speed;
                if (planes != null)
                {
                    if (layer.triggers != null && layer.triggers.Length > 0)
                    {
                        for (int j = 0; j < layer.triggers.Length; ++j)
                        {
                            var collider = layer.triggers[j].co;
                            // A trigger plays while its collider bounds intersect the frustum and
                            // stops once they leave it.
                            if (GeometryUtility.TestPlanesAABB(planes, collider.bounds))
                            {
                                layer.triggers[j].Play();
                            }
                            else
                            {
                                layer.triggers[j].Stop();
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Pulls every layer toward the position that would put reff at x, scaled by its speed relative
    /// to the reference layer and weighted by the seconds since lerpTime. Example: with reff at 12
    /// and x at 10 the offset is -2, so a layer at half the reference speed targets 1 unit left of
    /// where it is.
    /// </summary>
    private void Clamp(float x)
    {
        Vector3 offset = new Vector3(x - range.reff.localPosition.x, 0.0f, 0.0f);
        for (int i = 0; i < layers.Length; ++i)
        {
            var layer = layers[i];
            // Dividing by range.moveSpeed needs the reference layer to have a nonzero speed.
            float speed = layer.moveSpeed / range.moveSpeed;
            var t = layer.tran;

            var target = offset * speed + t.localPosition;
            t.localPosition = Vector3.Lerp(t.localPosition, target, Time.time - lerpTime);
        }
    }

    void Update()
    {
        // Momentum and easing wait until the finger is lifted.
        if (drag) return;

        // Momentum runs only for flicks shorter than 0.3 seconds and only while the speed exceeds
        // half of damping; otherwise it is dropped at once.
        if (momentum && endTime - beginTime < 0.3f && Math.Abs(V.x) > damping * 0.5f)
        {
            // Dividing by speed cancels the multiplication in Move, so each layer moves V times
            // its own moveSpeed per second.
            Move(V * Time.deltaTime / speed);
            if (V.x > 0)
            {
                // Example: with damping 80, V.x of 300 steps through 220, 140 and 60, then clamps
                // at 0 instead of changing sign.
                V.x -= damping;
                if (V.x < 0)
                    V.x = 0;
            }
            else
            {
                V.x += damping;
                if (V.x > 0)
                    V.x = 0.0f;
            }
            lerpTime = Time.time;
        }
        else
            V = Vector2.zero;

        // Easing back to the normal bounds happens only once momentum is over.
        if (V == Vector2.zero)
        {
            var p = range.reff.localPosition;
            if (p.x >= range.normalMaxX)
                Clamp(range.normalMaxX);
            if (range.reff.localPosition.x <= range.normalMinX)
                Clamp(range.normalMinX);
        }
    }

    /// <summary>
    /// 中心视差元素田道屏幕的中心
    /// </summary>
    public void CenterTo(Transform center)
    {
        // The element may be nested, and its nearest ancestor that is a layer transform decides
        // the speed.
        ParallaxLayer layer = GetLayerByTransform(center);
        if (layer != null)
        {
            // Intersects the screen-centre ray with a plane facing z through the element to find
            // the world point at the centre.
            var plane = new Plane(new Vector3(0f, 0f, 1f), center.position);
            var ray = cam.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));

            float distanc;
            if (plane.Raycast(ray, out distanc))
            {
                Vector3 targetPos = ray.GetPoint(distanc);

                Vector3 position = center.position;
                var move3 = targetPos - position;
                // The offset is taken into this component's local space and divided by the layer
                // speed, which makes it a scroll step that moves that layer by exactly the offset.
                move3 = transform.InverseTransformVector(move3);
                move3 = new Vector3(move3.x / (layer.moveSpeed * speed), 0f, 0f);

                Vector3 position1 = range.reff.localPosition;
                // Unlike Move, these checks keep centring within the normal bounds, so Update has
                // nothing to ease back.
                if (position1.x + range.moveSpeed * move3.x * speed >= range.normalMaxX)
                {
                    move3.x = (range.normalMaxX - range.reff.localPosition.x) / (range.moveSpeed * speed);
                }
                Vector3 position2 = range.reff.localPosition;
                if (position2.x + range.moveSpeed * move3.x * speed <= range.normalMinX)
                {
                    move3.x = (range.normalMinX - range.reff.localPosition.x) / (range.moveSpeed * speed);
                }
                Move(move3);
            }
            else
            {
                Debug.LogError("计算不出屏幕中心点对应的世界坐标！");
            }
        }
    }

    /// <summary>
    /// Walks up from the given transform through its parents and returns the first layer whose
    /// transform matches, or null.
    /// </summary>
    private ParallaxLayer GetLayerByTransform(Transform tran)
    {
        Transform t = tran;
        while (t != null)
        {
            for (int i = 0; i < layers.Length; ++i)
            {
                if (layers[i].tran == t)
                {
                    return layers[i];
                }
            }
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// Converts a screen point to world space at the depth of refGo, so the result lies in that
    /// object's plane; a null refGo gives the origin.
    /// </summary>
    private Vector3 GetWorldPos(Vector2 mousePos, Transform refGo)
    {
        Vector3 point = Vector3.zero;
        if (refGo != null)
        {
            var screenRefGo = cam.WorldToScreenPoint(refGo.position);
            var screenPoint = new Vector3(mousePos.x, mousePos.y, screenRefGo.z);
            point = cam.ScreenToWorldPoint(screenPoint);
        }
        return point;
    }

    /// <summary>
    /// Fling velocity is the world-space x distance between the touch points, at the depth of the
    /// first moving layer, divided by the touch duration. Example: 3 units over 0.2 seconds gives
    /// 15 units per second.
    /// </summary>
    private Vector2 CalculateMove(Vector2 begin, Vector2 end)
    {
        ParallaxLayer refLayer = null;
        for (int i = 0; i < layers.Length; ++i)
        {
            if (layers[i].moveSpeed != 0.0f && layers[i].tran != null)
            {
                refLayer = layers[i];
                break;
            }
        }
        if (refLayer != null)
        {
            Transform refTrans;
            // A child is preferred as the depth reference, with the layer transform itself as the
            // fallback.
            if (refLayer.tran.childCount > 0)
            {
                refTrans = refLayer.tran.GetChild(0);
            }
            else
            {
                refTrans = refLayer.tran;
            }
            var beginPos = GetWorldPos(begin, refTrans);
            var endPos = GetWorldPos(end, refTrans);
            Vector2 V = endPos - beginPos;
            V.y = 0;
            var move = endTime - beginTime;
            V /= move;
            return V;
        }
        return Vector2.zero;
    }
}
