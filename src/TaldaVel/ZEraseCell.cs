/*
 * Holds the elements stacked in one board cell, in a grid of slots indexed by layer and shape. It
 * also caches flags derived from those elements: whether the cell can drop, swap, shuffle or
 * spread jam, and whether it is frozen, hides its object or blocks explosions. Set writes a slot
 * and updates these flags step by step. Remove clears a slot and recomputes every flag from
 * scratch through UpdateState. Layers are scanned starting from CIRRUS, so the first filled layer
 * in enum order counts as the top. A placeholder EMPTY element stands in for vacant slots.
 */
using UnityEngine;

namespace TaldaVel{
    public class ZEraseCell
{
    ZCoordinate             _coordinate;
    ZEraseElement[,]        _elements;
    ZEraseElement           _empty;
    int                     _blockCount;
    int                     _dropDelay;
    bool                    _hasJam;
    bool                    _canGenJam;
    bool                    _canDrop;
    bool                    _canSwap;
    bool                    _canShuffle;
    bool                    _exploreBlock;
    bool                    _isFrozen;
    bool                    _hideObject;
    public ZEraseCell(int x, int y)
    {
        _coordinate.x = x;
        _coordinate.y = y;
        // The shape dimension has three slots, so every ZCellShape used here must cast to 0, 1 or
        // 2; the position loop assumes the same.
        _elements = new ZEraseElement[(int)ZElementLayer.MAX, 3];
        _empty = new ZEraseElement(ZElementName.EMPTY, ZCellShape.CENTER);
        _empty.SetCoordinate(new ZCoordinate(x, y));
        _canDrop = true;
        _canSwap = true;
        _canShuffle = true;
        // On an empty cell this leaves canGenJam true, because there is no top element, and
        // exploreBlock false.
        UpdateState();
    }

    public int BlockCount
    {
        get
        {
            return _blockCount;
        }
        set
        {
            _blockCount = value;
        }
    }

    /// <summary>
    /// BlockCount is only stored here and is set from outside; any positive count marks the cell as
    /// blocked.
    /// </summary>
    public bool IsBlocked
    {
        get
        {
            return _blockCount>0;
        }
    }

    public int DropDelay
    {
        get
        {
            return _dropDelay;
        }
        set
        {
            _dropDelay = value;
        }
    }

    public bool hasJam
    {
        get
        {
            return _hasJam;
        }
    }

    public bool canGenJam
    {
        get
        {
            return _canGenJam;
        }
    }
    public bool canDrop
    {
        get
        {
            return _canDrop;
        }
    }

    public bool canSwap
    {
        get
        {
            return _canSwap;
        }
    }

    public bool canShuffle
    {
        get
        {
            return _canShuffle;
        }
    }

    public bool exploreBlock
    {
        get
        {
            return _exploreBlock;
        }
    }

    public bool isFrozen
    {
        get
        {
            return _isFrozen;
        }
    }

    public bool hideObject
    {
        get
        {
            return _hideObject;
        }
    }

    public ZCoordinate coordinate
    {
        get
        {
            return _coordinate;
        }
    }

    /// <summary>
    /// The slot is chosen by the element's own shape. Here the drop, swap, shuffle, frozen and hide
    /// flags can only become more restrictive, and only for layers up to SCAFFOLD.
    /// </summary>
    public void Set(ZElementLayer layer, ZEraseElement element)
    {
        element.isInCell = true;
        _elements[(int)layer, (int)element.shape] = element;
        if (element.name==ZElementName.JAM)
        {
            _hasJam = true;
        }
        if (layer<=ZElementLayer.SCAFFOLD && element.forzen)
        {
            _isFrozen = true;
        }
        if (layer<=ZElementLayer.SCAFFOLD && element.hide_object)
        {
            _hideObject = true;
        }
        if (layer<=ZElementLayer.SCAFFOLD && !element.canDrop)
        {
            _canDrop = false;
        }
        if (layer<=ZElementLayer.SCAFFOLD && !element.canSwap)
        {
            _canSwap = false;
        }
        if (layer<=ZElementLayer.SCAFFOLD && !element.canShuffle)
        {
            _canShuffle = false;
        }
        // canGenJam and exploreBlock are recomputed from the whole stack, because a new top
        // element can change either of them in both directions.
        ZEraseElement topObject = GetTopElement(ZElementLayer.OBJECT);
        _canGenJam = CheckCanCreateJam(topObject);
        _exploreBlock = CheckExploreBlock();
    }

    /// <summary>
    /// Scans the center slots from CIRRUS to SCAFFOLD. The first element whose value is 2 blocks,
    /// and the first whose value is 0 stops the scan with false. A value of 1, any other value, or
    /// an empty layer lets the scan continue. For example, 1 on CIRRUS followed by 2 on a lower
    /// layer gives true. An empty stack gives false.
    /// </summary>
    bool CheckExploreBlock()
    {
        for(ZElementLayer i = ZElementLayer.CIRRUS; i <= ZElementLayer.SCAFFOLD; ++i)
        {
            var e = Get(i);
            if (e!=null)
            {
                if (e.exploreBlock==2)
                {
                    return true;
                }
                else if (e.exploreBlock==1)
                {
                    continue;
                }
                else if (e.exploreBlock==0)
                {
                    return false;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Jam may spread when no element sits at or above OBJECT, or when the top one is normal,
    /// bubble or special.
    /// </summary>
    bool CheckCanCreateJam(ZEraseElement topElement)
    {
        if (topElement==null ||
            topElement.group==ZElementGroup.NORMAL ||
            topElement.group==ZElementGroup.BUBBLE ||
            ZEraseDefine.IsSpecialElement(topElement.group))
        {
            return true;
        }
        return false;
    }

    public ZEraseElement Get(ZElementLayer layer, ZCellShape shape=ZCellShape.CENTER)
    {
        return _elements[(int)layer, (int)shape];
    }

    /// <summary>
    /// Only center-shape slots are checked, and by default the scan stops after SAND.
    /// </summary>
    public ZEraseElement GetTopElement(ZElementLayer endLayer = ZElementLayer.SAND)
    {
        for (ZElementLayer layer = ZElementLayer.CIRRUS; layer <= endLayer; ++layer)
        {
            var ele = Get(layer);
            if (ele!=null)
            {
                return ele;
            }
        }
        return null;
    }

    /// <summary>
    /// Every vacant slot returns the same shared placeholder instance, and that instance is never
    /// stored in the grid.
    /// </summary>
    public ZEraseElement GetOrEmpty(ZElementLayer layer, ZCellShape shape=ZCellShape.CENTER)
    {
        var e = _elements[(int)layer, (int)shape];
        if (e==null)
        {
            return _empty;
        }
        else
        {
            return e;
        }
    }

    /// <summary>
    /// The removed element is marked as out of the cell, and the flags are rebuilt because removing
    /// it can lift a restriction.
    /// </summary>
    public ZEraseElement Remove(ZElementLayer layer, ZCellShape shape=ZCellShape.CENTER)
    {
        var e = Get(layer, shape);
        if (e!=null)
        {
            e.isInCell = false;
            _elements[(int)layer, (int)shape] = null;
            UpdateState();
            return e;
        }
        return null;
    }

    public bool HasNormalElement()
    {
        var ele = Get(ZElementLayer.OBJECT, ZCellShape.CENTER);
        return ele!=null && ele.group==ZElementGroup.NORMAL;
    }

    /// <summary>
    /// Returns the world position of the first element that has a view, scanning layers first and
    /// shapes second. The Vector3 is cut to x and y. If no element has a view, the result is zero.
    /// </summary>
    public Vector2 position
    {
        get
        {
            for (int i = 0; i < (int)ZElementLayer.MAX; ++i)
            {
                for(int j=0;j<3;++j)
                {
                    ZEraseElement ele = Get((ZElementLayer)i, (ZCellShape)j);
                    if (ele!=null && ele.view!=null)
                    {
                        return ele.view.transform.position;
                    }
                }
            }
            return Vector2.zero;
        }
    }
    /// <summary>
    /// Tries layers in enum order for the given shape. An element whose PASS_MSG value is nonzero
    /// is skipped, so the message falls through to lower layers. The placeholder is the last
    /// resort; null means that nothing in the cell handles the message.
    /// </summary>
    public ZEraseElement MsgTarget(string msg, ZCellShape shape=ZCellShape.CENTER)
    {
        for(int i=0;i<(int)ZElementLayer.MAX; ++i)
        {
            var ele = Get((ZElementLayer)i, shape);
            if (ele!=null && ele.GetCommonValue(ZEraseElement.CommonIntKey.PASS_MSG)==0 && ZMsgUtil.CanHandleMsg(ele, msg))
            {
                return ele;
            }
        }
        if (ZMsgUtil.CanHandleMsg(_empty, msg))
        {
            return _empty;
        }
        return null;
    }

    /// <summary>
    /// Only the first element that handles the message is tested for a response; no deeper element
    /// is tried if that one cannot respond.
    /// </summary>
    public ZEraseElement MsgResponseTarget(string msg, ZCellShape shape=ZCellShape.CENTER)
    {
        var ele = MsgTarget(msg, shape);
        if (ele!=null && ZMsgUtil.CanResponseMsg(ele, msg))
        {
            return ele;
        }
        return null;
    }

    /// <summary>
    /// Resets every flag to permissive and reapplies restrictions from the center slots. Frozen and
    /// hide come from any layer, while drop, swap and shuffle come only from layers up to SCAFFOLD.
    /// </summary>
    void UpdateState()
    {
        var topElement = GetTopElement(ZElementLayer.OBJECT);
        _canGenJam = CheckCanCreateJam(topElement);
        _exploreBlock = CheckExploreBlock();
        _isFrozen = false;
        _canDrop = true;
        _canSwap = true;
        _canShuffle = true;
        _hideObject = false;
        for(int i=0;i<(int)ZElementLayer.MAX; ++i)
        {
            var ele = Get((ZElementLayer)i, ZCellShape.CENTER);
            if (ele!=null )
            {
                if (ele.forzen)
                {
                    _isFrozen = true;
                }
                if (ele.hide_object)
                {
                    _hideObject = true;
                }
                if (i<=(int)ZElementLayer.SCAFFOLD && !ele.canDrop)
                {
                    _canDrop = false;
                }
                if (i<=(int)ZElementLayer.SCAFFOLD && !ele.canSwap)
                {
                    _canSwap = false;
                }
                if (i<=(int)ZElementLayer.SCAFFOLD && !ele.canShuffle)
                {
                    _canShuffle = false;
                }
            }
        }
    }
}
}
