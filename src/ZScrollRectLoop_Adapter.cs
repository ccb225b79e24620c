/*
 * Concrete types for the frame8 adapter: an empty views holder, serializable params that add a
 * prefab and an item count, and an adapter whose overrides call the delegates set by
 * ZScrollRectLoop. Each override falls back to prefab-based behaviour when its delegate is null.
 */
using UnityEngine;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;

public class ZItemViewsHolder : BaseItemViewsHolder
{

}

[System.Serializable]
public class ZParams : BaseParams
{
    public RectTransform prefab;
    public int NumberOfItems;
}

public class ZScrollRectAdapter : ScrollRectItemsAdapter8<ZParams, ZItemViewsHolder>
{
    public ZScrollRectLoop.OnCreateItem CreateItem;
    public ZScrollRectLoop.OnUpdateViewsHolder FillItem;
    public ZScrollRectLoop.GetItemHeight GetHeight;
    public ZScrollRectLoop.GetItemWidth GetWidth;

    protected override float GetItemHeight(int index)
    {
        if (GetHeight != null)
        {
            return GetHeight(index);
        }

        // Without a callback, every item gets the prefab's rect height.
        return _Params.prefab.rect.height;
    }

    protected override float GetItemWidth(int index)
    {
        if (GetWidth != null)
        {
            return GetWidth(index);
        }

        // Without a callback, every item gets the prefab's rect width.
        return _Params.prefab.rect.width;
    }

    protected override ZItemViewsHolder CreateViewsHolder(int itemIndex)
    {
        ZItemViewsHolder item = null;

        if (CreateItem != null)
        {
            item = CreateItem(itemIndex);
        }
        else //default
        {
            item = new ZItemViewsHolder();
            // Without CreateItem, each holder is built from the shared prefab with its item index.
            item.Init(_Params.prefab, itemIndex, true, true);
        }

        return item;
    }

    protected override void UpdateViewsHolder(ZItemViewsHolder newOrRecycled)
    {
        // With no FillItem, new or recycled holders keep whatever content they already show.
        if (FillItem != null)
        {
            FillItem(newOrRecycled);
        }
    }
}
