/*
 * Wraps the frame8 ScrollRectItemsAdapter in a component. Init copies the item count and prefab
 * into the serialized ZParams, builds a ZScrollRectAdapter, and passes it the caller's creation,
 * fill and size callbacks. It then sets the adapter's item count. GetItemViewsHolder and ScrollTo
 * dereference the adapter directly, so Init must run first. Refresh and OnDestroy skip their work
 * when no adapter exists.
 */
using UnityEngine;
using frame8.Logic.Misc.Visual.UI;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;

public class ZScrollRectLoop : MonoBehaviour
{
    public delegate ZItemViewsHolder OnCreateItem(int index);
    public delegate void OnUpdateViewsHolder(ZItemViewsHolder item);
    public delegate float GetItemHeight(int index);
    public delegate float GetItemWidth(int index);

    public ZParams adapterParams;
    private ZScrollRectAdapter adapter = null;

    public void Init(int count, RectTransform prefab, OnCreateItem createItem, OnUpdateViewsHolder fillItem, GetItemHeight getHeight = null, GetItemWidth getWidth = null)
    {
        // Brings every canvas's layout up to date before the adapter is built and initialized.
        Canvas.ForceUpdateCanvases();
        adapterParams.NumberOfItems = count;

        if (prefab != null)
        {
            adapterParams.prefab = prefab;
        }
        else
        {
            // A missing prefab is only logged, and setup continues with whatever prefab the params
            // already hold.
            Debug.LogError("must have a prefab");
        }

        adapter = new ZScrollRectAdapter();
        adapter.CreateItem = createItem;
        adapter.FillItem = fillItem;
        // Null size callbacks make the adapter use the prefab's rect size for every item.
        adapter.GetHeight = getHeight;
        adapter.GetWidth = getWidth;
        adapter.Init(adapterParams);

        adapter.ChangeItemCountTo(adapterParams.NumberOfItems);
    }

    public ZItemViewsHolder GetItemViewsHolder(int index)
    {
        return adapter.GetItemViewsHolderIfVisible(index);
    }

    public void Refresh(int count)
    {
        if (adapter != null)
        {
            // Keeps the params count in step with the count given to the adapter.
            adapterParams.NumberOfItems = count;
            adapter.ChangeItemCountTo(count);
        }
    }

    //从开始index=0到末尾index=Count-1
    public void ScrollTo(int index, bool immediately)
    {
        if (immediately)
        {
            adapter.ScrollTo(index, 0.5f, 0.5f);
        }
        else
        {
            adapter.SmoothScrollTo(index, 1f, 0.5f, 0.5f, null);
        }
    }

    public void SetContentDirty()
    {
        // Only deactivates the content's children. The adapter and its item count are not touched.
        if (adapterParams != null && adapterParams.content != null)
        {
            for (int i = 0; i < adapterParams.content.childCount; i++)
            {
                adapterParams.content.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (adapter != null)
        {
            adapter.Dispose();
        }
    } 
}
