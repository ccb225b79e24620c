// Stand-in for SuperScrollView's LoopListViewItem2 (SuperScrollView), written for this project; not SuperScrollView's code.
using UnityEngine;

namespace SuperScrollView
{
    /// One item of a LoopListView2.
    public class LoopListViewItem2 : MonoBehaviour
    {
        [System.NonSerialized] LoopListView2 mParentListView;
        [System.NonSerialized] int mItemIndex = -1;
        [System.NonSerialized] bool mIsInitHandlerCalled;
        [System.NonSerialized] string mItemPrefabName;
        [System.NonSerialized] float mPadding;

        public LoopListView2 ParentListView { get { return mParentListView; } set { mParentListView = value; } }

        internal int ItemIndex { get { return mItemIndex; } set { mItemIndex = value; } }

        /// Set by the caller once it has set the item up, so that a reused item is set up once.
        public bool IsInitHandlerCalled { get { return mIsInitHandlerCalled; } set { mIsInitHandlerCalled = value; } }

        internal string ItemPrefabName { get { return mItemPrefabName; } set { mItemPrefabName = value; } }

        internal float Padding { get { return mPadding; } set { mPadding = value; } }

        internal RectTransform CachedRectTransform { get { return transform as RectTransform; } }

        /// The item's size along its list's direction.
        public float ItemSize
        {
            get
            {
                RectTransform rt = CachedRectTransform;
                if (rt == null) return 0f;
                return mParentListView == null || mParentListView.IsVertical ? rt.rect.height : rt.rect.width;
            }
        }

        internal float ItemSizeWithPadding { get { return ItemSize + mPadding; } }
    }
}
