// Stand-in for frame8's Optimized ScrollView Adapter (frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter), written for this project; not frame8's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI
{
    /// The views of one item, made from a prefab.
    public abstract class AbstractViewsHolder
    {
        public RectTransform root;
        public int itemIndex;

        /// Makes the item's object from the prefab.
        public virtual void Init(RectTransform rootPrefab, int itemIndex, bool activateRootGameObject = true, bool callCollectViews = true)
        {
            root = UnityEngine.Object.Instantiate(rootPrefab.gameObject).transform as RectTransform;
            if (activateRootGameObject) root.gameObject.SetActive(true);
            this.itemIndex = itemIndex;
        }
    }
}

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
        public RectTransform content;
    }

    public abstract class BaseItemViewsHolder : AbstractViewsHolder
    {
    }

    /// Keeps a views holder for every item of the list under the content (all items count as
    /// visible; nothing scrolls here).
    public abstract class ScrollRectItemsAdapter8<TParams, TItemViewsHolder> : IDisposable
        where TParams : BaseParams
        where TItemViewsHolder : BaseItemViewsHolder
    {
        protected TParams _Params;
        readonly List<TItemViewsHolder> _holders = new List<TItemViewsHolder>();

        public void Init(TParams parms)
        {
            _Params = parms;
        }

        protected abstract float GetItemHeight(int index);

        protected abstract float GetItemWidth(int index);

        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);

        protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);

        /// Makes or drops views holders to match the count, then updates every one.
        public void ChangeItemCountTo(int itemsCount)
        {
            while (_holders.Count > itemsCount)
            {
                TItemViewsHolder last = _holders[_holders.Count - 1];
                _holders.RemoveAt(_holders.Count - 1);
                if (last != null && last.root != null) UnityEngine.Object.Destroy(last.root.gameObject);
            }
            for (int i = _holders.Count; i < itemsCount; i++)
            {
                TItemViewsHolder vh = CreateViewsHolder(i);
                vh.itemIndex = i;
                if (vh.root != null && _Params.content != null) vh.root.SetParent(_Params.content, false);
                _holders.Add(vh);
            }
            foreach (TItemViewsHolder vh in _holders) UpdateViewsHolder(vh);
        }

        public TItemViewsHolder GetItemViewsHolderIfVisible(int withItemIndex)
        {
            return withItemIndex >= 0 && withItemIndex < _holders.Count ? _holders[withItemIndex] : null;
        }

        public void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0f, float normalizedPositionOfItemPivotToUse = 0f) { }

        public bool SmoothScrollTo(int itemIndex, float duration, float normalizedOffsetFromViewportStart = 0f, float normalizedPositionOfItemPivotToUse = 0f, Func<float, bool> onProgress = null)
        {
            if (onProgress != null) onProgress(1f);
            return true;
        }

        public void Dispose()
        {
            _holders.Clear();
        }
    }
}
