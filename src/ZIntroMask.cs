/*
 * Drives a full-screen guide overlay. Each frame it writes ten canvas-space rectangles into the
 * Graphic material's _RectArr, and as a raycast filter it decides which screen points the overlay
 * catches. The first rectangle comes from the MaskArea RectTransform. The rest come from board
 * cell areas given as Vector4 (cell x, cell y, width in cells, height in cells), converted through
 * the erase board's cell-to-world mapping and the canvas transform. Board areas are accepted only
 * while an erase controller with a map exists, and conversions need the canvas cached in Awake, so
 * areas set earlier are converted again there.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;

/// <summary>
/// Awake reads the canvas and material from the required Graphic; ExecuteInEditMode lets Update
/// push rectangles while editing too.
/// </summary>
[RequireComponent(typeof(Graphic))]
[ExecuteInEditMode]
public class ZIntroMask : MonoBehaviour, ICanvasRaycastFilter
{
    private Canvas _cachedCanvas;
    private Transform _cachedCanvasTransform;
    /// <summary>
    /// Reused buffers for GetCanvasRect, so the corner conversion allocates nothing per call.
    /// </summary>
    private readonly Vector3[] _worldCorners = new Vector3[4];
    private readonly Vector3[] _canvasCorners = new Vector3[4];
    /// <summary>
    /// These canvas-space rects are rebuilt only in the setters and in Awake, not when the board or
    /// canvas moves afterwards.
    /// </summary>
    private List<Rect> coordRects = new List<Rect>();
    private List<Rect> inclickableCoordRects = new List<Rect>();
    private Material material;
    private Rect maskRect;
    private RectTransform maskArea;
    /// <summary>
    /// Each entry is (cell x, cell y, width in cells, height in cells); x and y are truncated to
    /// int when converted.
    /// </summary>
    private List<Vector4> coordAreas ;
    private List<Vector4> inclickableCoordAreas ;

    /// <summary>
    /// Canvas units per board cell. Zero means not yet measured, so it is measured on first use and
    /// then reused.
    /// </summary>
    private float _canvasCellSize = 0f;

    /// <summary>
    /// When false, IsRaycastLocationValid returns false everywhere and the overlay lets every touch
    /// through.
    /// </summary>
    public bool IsBlockTouch = false;

    RectTransform touchableArea = null;
    public RectTransform TouchableArea
    {
        get { return touchableArea; }
        set { touchableArea = value; }
    }

    List<Rect> touchableWorldRect = null;
    public List<Rect> TouchableWorldRects
    {
        get { return touchableWorldRect; }
        set { touchableWorldRect = value; }
    }

    public RectTransform MaskArea
    {
        get { return maskArea; }
        set
        {
            maskArea = value;
            // Before Awake has cached the canvas, this yields an empty Rect, which Awake later
            // replaces.
            maskRect = GetCanvasRect();
        }
    }

    public List<Rect> CoordRects
    {
        get { return coordRects; }
    }

    public List<Vector4> CoordAreas
    {
        get { return coordAreas; }
        set
        {
            // A non-empty list is rejected with an error, keeping the previous list, unless an
            // erase controller with a map exists. Null or empty lists are always accepted and
            // leave the rects empty.
            if (value != null && value.Count > 0)
            {
                // 目前只有在对局引导内，才会用到该属性坐标高亮。所以，当前非对局环境下，应跳过执行
                var tmpController = Singleton<ZEraseManager>.Instance.eraseController;
                if (tmpController == null || tmpController.eraseMap == null)
                {
                    Debug.LogError("Not in game, invalid coords");
                    return;
                }
            }
            coordAreas = value;
            coordRects = GetCoordRects();
        }
    }

    public List<Rect> InclickableCoordRects
    {
        get { return inclickableCoordRects; }
    }

    public List<Vector4> InclickableCoordAreas
    {
        get { return inclickableCoordAreas; }
        set
        {
            // Same guard as CoordAreas; a rejected list leaves inclickableCoordAreas and its rects
            // unchanged.
            if (value != null && value.Count > 0)
            {
                var tmpController = Singleton<ZEraseManager>.Instance.eraseController;
                if (tmpController == null || tmpController.eraseMap == null)
                {
                    Debug.LogError("Not in game, invalid coords");
                    return;
                }
            }
            inclickableCoordAreas = value;
            inclickableCoordRects = GetInclickableCoordRects();
        }
    }

    void Awake()
    {
        Graphic mask = GetComponent<Graphic>();
        _cachedCanvas = mask.canvas;
        // Graphic.canvas is null when the object is not under a Canvas. In that case no transform
        // is cached and Update never calls SetMask.
        if( (UnityEngine.Object) _cachedCanvas != (UnityEngine.Object) null)
        {
            _cachedCanvasTransform = _cachedCanvas.transform;
        }
        material = mask.material;
        if (maskArea != null)
        {
            maskRect = GetCanvasRect();
        }
        // Areas assigned before Awake were stored while the canvas was unknown, so their rects are
        // built here. This check needs only the controller, not its map.
        if (Singleton<ZEraseManager>.Instance.eraseController != null && coordAreas != null && coordAreas.Count > 0)
        {
            coordRects = GetCoordRects();
        }
        if (Singleton<ZEraseManager>.Instance.eraseController != null && inclickableCoordAreas != null && inclickableCoordAreas.Count > 0)
        {
            inclickableCoordRects = GetInclickableCoordRects();
        }
    }

    void Update()
    {
        if (_cachedCanvas != null)
        {
            SetMask();
        }
    }

    void SetMask()
    {
        // Padding grows each board rect by 20 canvas units on every side: a cell rect (60, 160,
        // 160, 80) becomes (40, 140, 200, 120).
        const float padding = 20;

        Material mat = material;
        if (mat != null)
        {
            Rect mainRect = maskRect;

            // Slot 0 always holds the MaskArea rect, even when that rect is empty.
            List<Vector4> rectList = new List<Vector4>{
                new Vector4 (mainRect.x, mainRect.y, mainRect.width, mainRect.height)};

            int clickRectCount = Mathf.Min(coordRects.Count, 9);
            for (int i = 0; i < clickRectCount; ++i)
            {
                rectList.Add(new Vector4(coordRects[i].x - padding, coordRects[i].y - padding, coordRects[i].width + padding * 2, coordRects[i].height + padding * 2));
            }

            // Non-clickable rects fill what remains of ten. With 3 clickable and 8 non-clickable,
            // 10 - 4 = 6 are kept and the last 2 are dropped.
            int inclickableRectCount = Mathf.Min(10 - rectList.Count, inclickableCoordRects.Count);
            for (int i = 0; i < inclickableRectCount; ++i)
            {
                rectList.Add(new Vector4(inclickableCoordRects[i].x - padding, inclickableCoordRects[i].y - padding, inclickableCoordRects[i].width + padding * 2, inclickableCoordRects[i].height + padding * 2));
            }

            // Zero vectors pad the list, so every frame sends exactly ten entries to the shader.
            int remainingEmptyRectCount = 10 - rectList.Count;
            for (int i =0; i < remainingEmptyRectCount; ++i)
            {
                rectList.Add(new Vector4());
            }

            mat.SetVectorArray("_RectArr", rectList);

        }
    }

    Vector3 GetCanvasPosOfCoord(ZCoordinate coord)
    {
        // Needs eraseController and its board to exist; the world position is then brought into
        // canvas-local space.
        Vector3 worldPos = Singleton<ZEraseManager>.Instance.eraseController.eraseMapBoard.Coordinate2WordPos(coord);
        Vector3 canvasPos = _cachedCanvasTransform.InverseTransformPoint(worldPos);

        return canvasPos;
    }

    Rect GetCanvasRectOfCoords(Vector4 rect)
    {
        ZCoordinate mainBlock = new ZCoordinate((int)rect.x, (int)rect.y);
        Vector3 pos = GetCanvasPosOfCoord(mainBlock);

        // very bad logic, this is a hack    
        if (_canvasCellSize == 0f)
        {
            // Cell size is the canvas x distance between cells (1,1) and (2,1). It is measured
            // once and not refreshed if the board or canvas scale changes later.
            Vector3 pos1 = Singleton<ZEraseManager>.Instance.eraseController.eraseMapBoard.Coordinate2WordPos(new ZCoordinate(1, 1));
            Vector3 pos11 = _cachedCanvasTransform.InverseTransformPoint(pos1);

            Vector3 pos2 = Singleton<ZEraseManager>.Instance.eraseController.eraseMapBoard.Coordinate2WordPos(new ZCoordinate(2, 1));
            Vector3 pos22 = _cachedCanvasTransform.InverseTransformPoint(pos2);

            _canvasCellSize = (pos22.x - pos11.x); 
        }

        // Offsets the mapped point by half a cell in x and y, then scales by cell counts. For
        // example, cell size 80, point (100, 200), width 2 and height 1 give Rect(60, 160, 160,
        // 80).
        return new Rect(pos.x - 0.5f * _canvasCellSize, pos.y - 0.5f * _canvasCellSize, rect.z * _canvasCellSize, rect.w * _canvasCellSize);
    }

    public List<Rect> GetCoordRects()
    {
        // Without a cached canvas the result is empty, which is why Awake rebuilds these lists.
        if (_cachedCanvas == null || CoordAreas == null)
        {
            return new List<Rect>();
        }

        List<Rect> result = new List<Rect>();
        foreach (Vector4 coordArea in CoordAreas)
        {
            result.Add(GetCanvasRectOfCoords(coordArea));
        }

        return result;
    }

    public List<Rect> GetInclickableCoordRects()
    {
        if (_cachedCanvas == null || InclickableCoordAreas == null)
        {
            return new List<Rect>();
        }

        List<Rect> result = new List<Rect>();
        foreach (Vector4 coordArea in InclickableCoordAreas)
        {
            result.Add(GetCanvasRectOfCoords(coordArea));
        }

        return result;
    }


    public Rect GetCanvasRect()
    {
        if (_cachedCanvas == null || MaskArea == null)
        {
            return new Rect();
        }

        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
        // span the rect in canvas-local units.
        MaskArea.GetWorldCorners(_worldCorners);
        for (int i = 0; i < 4; i++)
        {
            _canvasCorners[i] = _cachedCanvasTransform.InverseTransformPoint(_worldCorners[i]); ;
        }

        return  new Rect(_canvasCorners[0].x, _canvasCorners[0].y, _canvasCorners[2].x - _canvasCorners[0].x, _canvasCorners[2].y - _canvasCorners[0].y);
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Returning true makes the overlay catch the touch, while false lets it reach what lies
        // beneath. TouchableArea takes precedence over TouchableWorldRects when both are set.
        if (IsBlockTouch && TouchableArea != null)
        {
            // 如果点击区域有限定准入区域
            return !RectTransformUtility.RectangleContainsScreenPoint(TouchableArea, sp, eventCamera);
        }else if (IsBlockTouch && TouchableWorldRects != null)
        {
            Vector2 point;
            // TouchableWorldRects are tested in the canvas RectTransform's local space, so they
            // must be given in canvas units.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_cachedCanvas.GetComponent<RectTransform>(), sp,
                eventCamera, out point);
            foreach (Rect rect in TouchableWorldRects)
            {
                if (rect.Contains(point))
                {
                    return false;
                }
            }

            return true;
        }

        // With blocking on and no open area, every point is caught; with blocking off, none is.
        return IsBlockTouch;
    }


    public void SetMaskVisible(bool val)
    {
        // Expects an Image and a ZIntroDialog on the same object; the Image is toggled together
        // with the dialog's hand, hand root and guide nodes.
        GetComponent<Image>().enabled = val;
        GetComponent<ZIntroDialog>().handRoot.SetActive(val);
        GetComponent<ZIntroDialog>().hand.SetActive(val);
        GetComponent<ZIntroDialog>().guideNode.SetActive(val);
    }
}
