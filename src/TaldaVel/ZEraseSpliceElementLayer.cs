/*
 * Builds a joined-up picture of one element layer from corner pieces. A bool grid records which
 * cells hold an element. A grid one larger in each direction holds a sprite at every cell corner.
 * Each piece chooses its sprite, flip and rotation from a 16-entry table keyed by which of its
 * four neighbouring cells are filled. Init must run before any update, and ClearMap destroys the
 * pieces and drops both grids.
 */
using System;
using UnityEngine;

namespace TaldaVel {
public class ZEraseSpliceElementLayer : MonoBehaviour {

    [System.Serializable]
    public struct ElementPiece
    {
        public Sprite sprite;
        public bool filpX;
        public int rotate;
    }

    int _width;
    int _height;
    int _orderInLayer;

    ZMapUtil<SpriteRenderer> _pieces;
    ZMapUtil<bool> _layerRecord;

    /// <summary>
    /// Indexed by the four-bit corner mask built in UpdatePiece, so all 16 entries are used.
    /// </summary>
    public ElementPiece[] elementPieceCfg = new ElementPiece[16];

    public void Init(int width, int height, ZElementLayer layer)
    {
        _width = width;
        _height = height;
        _layerRecord = new ZMapUtil<bool>(width, height, false);
        // Pieces sit on cell corners, so a width by height board needs (width+1) by (height+1)
        // pieces.
        _pieces = new ZMapUtil<SpriteRenderer>(width + 1, height + 1, null);
        _orderInLayer = ZEraseDefine.ElementLayerToOrder(layer, true);
    }

    public void AddElement(ZCoordinate co)
    {
        if (!co.IsInBox(_width, _height)) return;

        UpdateCoordinate(co, true);
    }

    public void UpdateCoordinate(ZCoordinate co, bool hasElement)
    {
        if (!co.IsInBox(_width, _height)) return;

        // An unchanged cell returns early, so repeated calls cost nothing.
        if (_layerRecord.Get(co.x, co.y) == hasElement) return;

        _layerRecord.Set(co.x, co.y, hasElement);

        // A cell touches four corners: its own, and the ones to its right, above it and
        // above-right. Each of those pieces must be recomputed.
        UpdatePiece(co);
        UpdatePiece(co + ZDirection.RIGHT);
        UpdatePiece(co + ZDirection.UP);
        UpdatePiece(co + ZDirection.UP_RIGHT);
    }

    void UpdatePiece(ZCoordinate co)
    {
        // Bit weights: bottom-left 1, bottom-right 2, top-left 4, top-right 8. For example, if
        // only cell (2,3) is filled, piece (2,3) gets 8, (3,3) gets 4, (2,4) gets 2 and (3,4) gets
        // 1.
        int bottomLeft = _layerRecord.Get(co.x - 1, co.y - 1) ? 1 : 0;
        int bottomRight = _layerRecord.Get(co.x, co.y - 1) ? 2 : 0;
        int topLeft = _layerRecord.Get(co.x - 1, co.y) ? 4 : 0;
        int topRight = _layerRecord.Get(co.x, co.y) ? 8 : 0;
        int index = bottomLeft + bottomRight + topLeft + topRight;

        SpriteRenderer piece = _pieces.Get(co.x, co.y);
        if (piece == null)
        {
            piece = MakePiece(co);
            _pieces.Set(co.x, co.y, piece);
        }

        // Index 0 means no neighbouring cell is filled, so the piece is hidden but kept for reuse.
        if (index == 0)
        {
            piece.gameObject.SetActive(false);
            return;
        }

        piece.gameObject.SetActive(true);
        piece.sprite = elementPieceCfg[index].sprite;

        Vector3 scale = Vector3.one;
        if (elementPieceCfg[index].filpX)
        {
            scale.x = -1f;
        }
        piece.transform.localScale = scale;

        Quaternion rotation = Quaternion.Euler(0f, 0f, elementPieceCfg[index].rotate);
        piece.transform.localRotation = rotation;
    }

    SpriteRenderer MakePiece(ZCoordinate co)
    {
        GameObject go = new GameObject(string.Format("<{0}, {1}>", co.x, co.y), typeof(SpriteRenderer));
        go.transform.parent = transform;
        // A new piece starts at zero scale, which keeps it invisible until UpdatePiece sets its
        // real scale. Corners are spaced 128 units apart.
        go.transform.localScale = Vector3.zero;
        go.transform.localPosition = new Vector3(co.x * 128, co.y * 128);
        go.layer = ZEraseDefine.M3_Layer;

        SpriteRenderer render = go.GetComponent<SpriteRenderer>();
        render.sortingLayerName = ZEraseDefine.VIEW_LAYER_ELEMENT;
        render.sortingOrder = _orderInLayer;
        return render;
    }

    public void ClearMap()
    {
        if (_pieces == null) return;

        for (int x = 0; x < _pieces.width; x++)
        {
            for (int y = 0; y < _pieces.height; y++)
            {
                SpriteRenderer piece = _pieces.Get(x, y);
                if (piece != null)
                {
                    DestroyImmediate(piece.gameObject);
                }
            }
        }

        // After this, AddElement and UpdateCoordinate need a fresh Init.
        _pieces = null;
        _layerRecord = null;
    }
}
}
