/*
 * Drives one leaderboard through a recycling LoopListView2 and keeps two pinned copies of the
 * local player's row, upItem and downItem. The first Init builds the list, and later calls only
 * swap data. Every scroll runs Check, which derives the self row's position from prefab heights
 * and paddings and toggles the pinned copies. The row at _specialIndex uses the Item2 prefab; all
 * others use Item1.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System;
using SuperScrollView;

public class RankListView : MonoBehaviour
{
	public LoopListView2 loopListView;
	public ScrollRect scroll;
	public GameObject upItem;
	public GameObject downItem;
	public RectTransform viewport;
	public RectTransform content;

	private float _item1Size;
	private float _item2Size;
	private float _padding1;
	private float _padding2;
	private List<UIRankItemData> _rankDataList;
	private int _selfIndex;
	private int _specialIndex;
	private RankItemBase _upItemScript;
	private RankItemBase _downItemScript;
	private float _viewYMin;
	private float _viewYMax;
	private bool _inited;
	private bool _showUp;
	private bool _showBottom;

	public void Init (List<UIRankItemData> rankDataList, int selfIndex, int specialIndex)
	{
		this._showUp = false;
		this._showBottom = false;

		if (!this._inited)
		{
			this._inited = true;
			this._rankDataList = rankDataList;
			this._selfIndex = selfIndex;
			this._specialIndex = specialIndex;
			this._viewYMin = viewport.rect.yMin;
			this._viewYMax = viewport.rect.yMax;

			LoopListViewInitParam initParam = new LoopListViewInitParam ();
			// This is the row-plus-padding size the list assumes before real items are measured.
			initParam.mItemDefaultWithPaddingSize = 116;
			this.loopListView.InitListView (this._rankDataList.Count, OnGetItemByIndex, initParam);
			this.scroll.onValueChanged.AddListener (Check);

			// Both prefabs' heights and paddings feed CalculateSelfPosY, so they must be read
			// before the first Check.
			ItemPrefabConfData prefabConf1 = this.loopListView.GetItemPrefabConfData ("Item1");
			ItemPrefabConfData prefabConf2 = this.loopListView.GetItemPrefabConfData ("Item2");
			this._padding1 = prefabConf1.mPadding;
			this._padding2 = prefabConf2.mPadding;
			this._item1Size = prefabConf1.mItemPrefab.GetComponent<RectTransform> ().rect.height;
			this._item2Size = prefabConf2.mItemPrefab.GetComponent<RectTransform> ().rect.height;

			this._upItemScript = this.upItem.GetComponent<RankItemBase> ();
			this._downItemScript = this.downItem.GetComponent<RankItemBase> ();
			this._upItemScript.Init ();
			this._downItemScript.Init ();

			this.Check (Vector2.zero);
		}
		else
		{
			this._selfIndex = selfIndex;
			this._specialIndex = specialIndex;

			// With the same count, visible rows are refreshed in place. With a different count,
			// the list is resized and its position reset.
			if (this._rankDataList.Count == rankDataList.Count)
			{
				this._rankDataList = rankDataList;
				this.loopListView.RefreshAllShownItem ();
			}
			else
			{
				this._rankDataList = rankDataList;
				this.loopListView.SetListItemCount (rankDataList.Count, true);
			}

			// _showUp and _showBottom were cleared at the top, so this Check refills the pinned
			// rows with the new data.
			this.Check (Vector2.zero);
		}
	}

	public void ScrollTo (int index)
	{
		if (_inited)
		{
			this.loopListView.MovePanelToItemIndex (index, 0);
		}
	}

	public void Close()
	{
		this.loopListView.enabled = false;
	}

	private LoopListViewItem2 OnGetItemByIndex (LoopListView2 listView, int index)
	{
		if (index < 0 || index >= this._rankDataList.Count)
		{
			return null;
		}

		LoopListViewItem2 item = null;
		if (index == this._specialIndex)
		{
			item = listView.NewListViewItem ("Item2");
		}
		else
		{
			item = listView.NewListViewItem ("Item1");
		}
		RankItemBase itemScript = item.GetComponent<RankItemBase> ();
		// List items are reused, so each instance's Init runs only once, guarded by
		// IsInitHandlerCalled.
		if (item.IsInitHandlerCalled == false)
		{
			item.IsInitHandlerCalled = true;
			itemScript.Init ();
		}
		if (itemScript != null)
		{
			itemScript.SetItemData (index, this._rankDataList [index]);
		}

		return item;
	}

	private void Check (Vector2 delta)
	{
		if (this._selfIndex >= 0)
		{
			float posY = this.CalculateSelfPosY ();
			Vector3 itemPos = new Vector3 (0, -posY, 0);
			itemPos = content.TransformPoint (itemPos);
			itemPos = viewport.InverseTransformPoint (itemPos);

			// itemPos.y is the self row's bottom edge in viewport space. Below the viewport
			// bottom, the row is at least partly hidden beneath, so the lower copy shows; it is
			// filled only on its first appearance after Init.
			if (itemPos.y < this._viewYMin)
			{
				this.downItem.SetActive (true);
				if (this._downItemScript != null && !_showBottom)
				{
					_showBottom = true;
					this._downItemScript.SetItemData (this._selfIndex, this._rankDataList [this._selfIndex]);
				}
			}
			else
			{
				this.downItem.SetActive (false);
			}

			// Adding one Item1 height gives the top edge. Above the viewport top, the row is at
			// least partly hidden above.
			if (itemPos.y + this._item1Size > this._viewYMax)
			{
				this.upItem.SetActive (true);
				if (this._upItemScript != null && !_showUp)
				{
					_showUp = true;
					this._upItemScript.SetItemData (this._selfIndex, this._rankDataList [this._selfIndex]);
				}
			}
			else
			{
				this.upItem.SetActive (false);
			}
		}
		else
		{
			this.downItem.SetActive (false);
			this.upItem.SetActive (false);
		}
	}

	private float CalculateSelfPosY ()
	{
		// Returns the distance from the content top to the self row's bottom. With Item1 height
		// 100, padding 16 and selfIndex 4, the result is 100*5 + 16*4 = 564. When _specialIndex is
		// above 0 and below selfIndex, one Item1 height and padding become Item2's.
		if (this._selfIndex > this._specialIndex && this._specialIndex > 0)
		{
			return this._item1Size * this._selfIndex + this._item2Size + this._padding1 * (this._selfIndex - 1) + this._padding2;
		}
		return this._item1Size * (this._selfIndex + 1) + this._padding1 * this._selfIndex;
	}
}
