// Stand-in for SuperScrollView's LoopListView2 (SuperScrollView), written for this project; not SuperScrollView's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    /// <summary>
    /// Builds a list view from a caller's item callback. InitListView stores the callback and item
    /// count, then RefreshAllShownItem moves the shown items into per-prefab spare pools, asks the
    /// callback for each index in turn, and stacks the returned items along the arrange direction
    /// by size plus padding. NewListViewItem takes a spare from those pools before it instantiates
    /// the prefab. MovePanelToItemIndex adds up the same sizes to shift the content, and Update
    /// finishes any pending snap.
    /// </summary>
    public enum ListItemArrangeType
    {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
    }

    /// An item prefab the list makes its items from, found by the prefab's name.
    [Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab;
        public float mPadding;
    }

    /// A list view whose items the caller makes by index (through NewListViewItem in the
    /// callback). Every item of the list is shown: the callback is asked for index 0, 1, ... up to
    /// the item count, or until it gives null. Items are laid one after another in the content of
    /// the ScrollRect on this object (else under this object); refreshing reuses the items made
    /// from the same prefab.
    public class LoopListView2 : MonoBehaviour
    {
        [SerializeField] List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();
        [SerializeField] ListItemArrangeType mArrangeType = ListItemArrangeType.TopToBottom;

        [NonSerialized] public Action<LoopListView2, LoopListViewItem2> mOnSnapItemFinished;

        [NonSerialized] Func<LoopListView2, int, LoopListViewItem2> mOnGetItemByIndex;
        [NonSerialized] List<LoopListViewItem2> mItemList = new List<LoopListViewItem2>();
        [NonSerialized] Dictionary<string, List<LoopListViewItem2>> mPool = new Dictionary<string, List<LoopListViewItem2>>();
        [NonSerialized] int mItemTotalCount;
        [NonSerialized] bool mListViewInited;
        [NonSerialized] int mSnapTarget = -1;

        internal bool IsVertical
        {
            get { return mArrangeType == ListItemArrangeType.TopToBottom || mArrangeType == ListItemArrangeType.BottomToTop; }
        }

        public int ShownItemCount { get { return mItemList.Count; } }

        RectTransform ContainerTrans
        {
            get
            {
                ScrollRect sr = GetComponent<ScrollRect>();
                if (sr != null && sr.content != null) return sr.content;
                return transform as RectTransform;
            }
        }

        /// Size of the viewport along the list's direction.
        public float ViewPortSize
        {
            get
            {
                ScrollRect sr = GetComponent<ScrollRect>();
                RectTransform vp = sr != null && sr.viewport != null ? sr.viewport : transform as RectTransform;
                if (vp == null) return 0f;
                return IsVertical ? vp.rect.height : vp.rect.width;
            }
        }

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            if (mListViewInited)
            {
                Debug.LogError("LoopListView2.InitListView method can be called only once.");
                return;
            }
            mListViewInited = true;
            foreach (ItemPrefabConfData conf in mItemPrefabDataList)
            {
                if (conf.mItemPrefab == null) continue;
                if (conf.mItemPrefab.GetComponent<LoopListViewItem2>() == null) conf.mItemPrefab.AddComponent<LoopListViewItem2>();
                conf.mItemPrefab.SetActive(false);
            }
            mOnGetItemByIndex = onGetItemByIndex;
            mItemTotalCount = itemTotalCount;
            RefreshAllShownItem();
        }

        ItemPrefabConfData GetItemPrefabConfData(string prefabName)
        {
            foreach (ItemPrefabConfData conf in mItemPrefabDataList)
                if (conf.mItemPrefab != null && conf.mItemPrefab.name == prefabName) return conf;
            return null;
        }

        /// An item made from the named prefab (a reused one when the list has one spare), for
        /// the item-by-index callback to fill in.
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            ItemPrefabConfData conf = GetItemPrefabConfData(itemPrefabName);
            if (conf == null)
            {
                Debug.LogError("LoopListView2: no item prefab named " + itemPrefabName);
                return null;
            }
            LoopListViewItem2 item = null;
            if (mPool.TryGetValue(itemPrefabName, out List<LoopListViewItem2> spare))
            {
                while (spare.Count > 0 && item == null)
                {
                    item = spare[spare.Count - 1];
                    spare.RemoveAt(spare.Count - 1);
                }
            }
            if (item == null)
            {
                GameObject go = Instantiate(conf.mItemPrefab, ContainerTrans, false);
                go.name = itemPrefabName;
                item = go.GetComponent<LoopListViewItem2>();
                item.ItemPrefabName = itemPrefabName;
                item.Padding = conf.mPadding;
            }
            item.ParentListView = this;
            item.gameObject.SetActive(true);
            return item;
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            mItemTotalCount = itemCount;
            RefreshAllShownItem();
            if (resetPos) MovePanelToItemIndex(0, 0f);
        }

        /// Asks the callback anew for every item, reusing the items shown so far.
        public void RefreshAllShownItem()
        {
            if (mOnGetItemByIndex == null) return;
            foreach (LoopListViewItem2 old in mItemList) Recycle(old);
            mItemList.Clear();
            float pos = 0f;
            // Every index up to the count gets an item here at once, unlike SuperScrollView, which
            // only creates the items that fit in the viewport and creates more as the list
            // scrolls.
            for (int i = 0; i < mItemTotalCount; i++)
            {
                LoopListViewItem2 item = mOnGetItemByIndex(this, i);
                if (item == null) break;
                item.ItemIndex = i;
                item.ParentListView = this;
                Place(item, pos);
                pos += item.ItemSizeWithPadding;
                mItemList.Add(item);
            }
            foreach (List<LoopListViewItem2> spare in mPool.Values)
                foreach (LoopListViewItem2 s in spare)
                    if (s != null) s.gameObject.SetActive(false);
        }

        void Recycle(LoopListViewItem2 item)
        {
            if (item == null) return;
            string key = item.ItemPrefabName ?? "";
            if (!mPool.TryGetValue(key, out List<LoopListViewItem2> spare))
            {
                spare = new List<LoopListViewItem2>();
                mPool[key] = spare;
            }
            spare.Add(item);
        }

        void Place(LoopListViewItem2 item, float pos)
        {
            RectTransform rt = item.CachedRectTransform;
            if (rt == null) return;
            switch (mArrangeType)
            {
                case ListItemArrangeType.TopToBottom: rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -pos); break;
                case ListItemArrangeType.BottomToTop: rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, pos); break;
                case ListItemArrangeType.LeftToRight: rt.anchoredPosition = new Vector2(pos, rt.anchoredPosition.y); break;
                default: rt.anchoredPosition = new Vector2(-pos, rt.anchoredPosition.y); break;
            }
        }

        /// The index-th shown item (in shown order).
        public LoopListViewItem2 GetShownItemByIndex(int index)
        {
            return index >= 0 && index < mItemList.Count ? mItemList[index] : null;
        }

        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex)
        {
            foreach (LoopListViewItem2 item in mItemList)
                if (item.ItemIndex == itemIndex) return item;
            return null;
        }

        /// Scrolls so that the item starts `offset` from the start of the viewport.
        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
            if (mItemTotalCount <= 0) return;
            int panelItemIndex = Math.Max(0, Math.Min(itemIndex, mItemTotalCount - 1));
            RectTransform content = ContainerTrans;
            if (content == null || content == transform) return;
            float pos = 0f;
            for (int i = 0; i < mItemList.Count && mItemList[i].ItemIndex < panelItemIndex; i++) pos += mItemList[i].ItemSizeWithPadding;
            pos -= offset;
            switch (mArrangeType)
            {
                case ListItemArrangeType.TopToBottom: content.anchoredPosition = new Vector2(content.anchoredPosition.x, pos); break;
                case ListItemArrangeType.BottomToTop: content.anchoredPosition = new Vector2(content.anchoredPosition.x, -pos); break;
                case ListItemArrangeType.LeftToRight: content.anchoredPosition = new Vector2(-pos, content.anchoredPosition.y); break;
                default: content.anchoredPosition = new Vector2(pos, content.anchoredPosition.y); break;
            }
        }

        /// Snaps to the item over the next frame; mOnSnapItemFinished is called when it is there.
        public void SetSnapTargetItemIndex(int itemIndex)
        {
            mSnapTarget = itemIndex;
        }

        public void FinishSnapImmediately()
        {
            if (mSnapTarget < 0) return;
            int target = mSnapTarget;
            mSnapTarget = -1;
            MovePanelToItemIndex(target, 0f);
            if (mOnSnapItemFinished != null) mOnSnapItemFinished(this, GetShownItemByItemIndex(target));
        }

        void Update()
        {
            // SuperScrollView moves toward a snap target gradually over several frames, while this
            // stub jumps straight to the target in the first Update.
            FinishSnapImmediately();
        }
    }
}
