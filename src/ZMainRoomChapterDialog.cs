/*
 * Runs a room-travel dialog: a horizontally scrolling list of rooms and a house selector, with a
 * background and description that follow the room under the viewport's centre. Awake attaches the
 * house panel and the room list panel as components, and Init must be called afterwards to fill
 * both lists. Each frame the room list rescales the visible rooms and reports a newly centred room
 * to OnRoomChanged, which fades the background and updates the house selection. Clicking a house
 * snaps the rooms to that house, and clicking the centred room shows a tip, downloads it or enters
 * it through game events.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class ZMainRoomChapterDialog : FennoDorDialogBase
{
	public GameObject houseListRoot;
	public Text description;                  //描述信息
	public Image backgroundBackUp;            //底部image，用于做切换动画的背景image (白色)
	public Image backgroundImage;             //顶部image，用于做Alpha变化的背景image (有图)
	public GameObject roomListRoot;

	public GameObject hideMainRoomNode;
	public GameObject hideMainRoomCheck;

	/// <summary>
	/// Chooses the house panel type in Awake. Both types derive from ZMainHouseBasePanel, so the
	/// rest of the dialog only calls Initialize and SetSelectedHouse on them.
	/// </summary>
	private readonly bool HOUSE_USING_LIST;

	private ZMainHouseBasePanel _houseListPanel;
	private ZMainRoomListPanel _roomListPanel;

	private ZTableHouse.Entry _currentHouseEntry;
	private ZTableRoom.Entry _currentRoomEntry;
	private int _initRoomId;
	/// <summary>
	/// Set to true by the room list while it snaps after a house click, and set back to false when
	/// the snap ends. While it is true, rooms passing the centre line still update
	/// _currentHouseEntry, but they do not move the house highlight.
	/// </summary>
	private bool _stopUpdatingHouseUi = false;

	/// <summary>
	/// Both flags start equal to Init's isEnterFromEvent. Only _isHideMainRoom is later toggled, by
	/// OnHideMainRoom. FilterRoomEntries drops "main" rooms only while both are true.
	/// </summary>
	private bool _isEnterFromEvent;
	private bool _isHideMainRoom;

	private void Awake()
	{
		if (HOUSE_USING_LIST)
			_houseListPanel = houseListRoot.AddComponent<ZMainHouseListPanel>();
		else
			_houseListPanel = houseListRoot.AddComponent<ZMainHouseNonListPanel>();

		_roomListPanel = roomListRoot.AddComponent<ZMainRoomListPanel>();


		// Material.Instantiate gives each image its own copy, so the per-room "_grayScale" values
		// set later change only this dialog and not the shared material.
		backgroundBackUp.material = Instantiate(backgroundBackUp.material);
		backgroundImage.material = Instantiate(backgroundImage.material);
	}

	public ZTableHouse.Entry currentHouseEntry
	{
		get { return _currentHouseEntry; }
	}

	public bool stopUpdatingHouseUi{
		set{
			_stopUpdatingHouseUi = value;
		}
	}

	/// <summary>
	/// The result is whatever the IsInMySweetHome callback stores before Send returns. If the
	/// callback has not run by then, the getter returns null. Each read sends a new event, and
	/// nothing is cached.
	/// </summary>
	private ZOwnedHousesData ownedHouses
	{
		get
		{
			ZOwnedHousesData ret = null;
			FennoDorEventComponent eventComponent = GetEventComp();
			eventComponent.Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHousesData) =>
			{
				ret = ownedHousesData;     
			}));

			return ret;
		}
	}

	/// <summary>
	/// Builds a new list on every read from the sorted room entries. This list sets the room list's
	/// item count and its index mapping, so any change here shifts every room index.
	/// </summary>
	public List<ZTableRoom.Entry> FilterRoomEntries
	{
		get {
			List<ZTableRoom.Entry> tmpRoomEntrys = ownedHouses.sortedRoomEntries;
			List<ZTableRoom.Entry> tmpRealEntryList = new List<ZTableRoom.Entry>();
			foreach (var item in tmpRoomEntrys)
			{
				ZRoomData roomData = ownedHouses.getUnlockedRoom(item);
				// A room with no unlocked data whose HideLocked is 1 is left out entirely, instead
				// of being shown as locked.
				if (roomData == null && item.HideLocked == 1)
				{
					continue;
				}

				//主屋在渠道&首页&活动屋间传送界面隐藏
				if (_isEnterFromEvent && _isHideMainRoom && item.Type == "main")
				{
					continue;
				}

				tmpRealEntryList.Add(item);
			}

			return tmpRealEntryList;
		}
	}

	/// <summary>
	/// Reads the flag through the same event callback as ownedHouses, and falls back to false if
	/// the callback has not run before Send returns.
	/// </summary>
	private bool isInMySweetHome
	{
		get
		{
			bool ret = false;
			FennoDorEventComponent eventComponent = GetEventComp();
			eventComponent.Send(GameEvents.IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData ownedHousesData) =>
			{
                ret = isInMyHome;     
			}));

			return ret;
		}
	}

	private ZMainRoomListPanel roomListPanel { get { return _roomListPanel; } }

	/// <summary>
	/// Must run after Awake, because it uses the panels that Awake added. The house panel is filled
	/// first, then the room list is built and moved, without animation, so that roomId is centred.
	/// </summary>
	public void Init(int roomId, bool isEnterFromEvent)
	{
		_initRoomId = roomId;
		_isEnterFromEvent = isEnterFromEvent;

		// Entering from an event starts with the main room hidden, and the toggle node is shown
		// only in that case.
		_isHideMainRoom = isEnterFromEvent;
		hideMainRoomNode.SetActive(isEnterFromEvent);

		_houseListPanel.Initialize();
		_roomListPanel.InitializeRoomsList(roomId);
	}

	/// <summary>
	/// Compares references, so passing the same entry object again is ignored. Only a real change
	/// runs OnHouseChanged. With fromClick true, that also snaps the room list.
	/// </summary>
	public void ChangeHouse(ZTableHouse.Entry houseEntry, bool fromClick)
	{
		if (_currentHouseEntry != houseEntry)
		{
			_currentHouseEntry = houseEntry;
			OnHouseChanged(fromClick);
		}
	}

	public void OnHideMainRoom()
	{
		_isHideMainRoom = !_isHideMainRoom;

		hideMainRoomCheck.SetActive(_isHideMainRoom);

		// Rebuilds the list because FilterRoomEntries now gives a different set of rooms. The list
		// is centred again on the room from Init, not on the room that is currently centred.
		_roomListPanel.InitializeRoomsList(_initRoomId);
	}
	
	/// <summary>
	/// Called by the room list whenever a different room covers the viewport centre.
	/// previousRoomEntry is null on the first report, and also when the previous room was the
	/// coming-soon slot; in both cases the background is set without a fade.
	/// </summary>
	public void OnRoomChanged(ZTableRoom.Entry previousRoomEntry, ZTableRoom.Entry currentRoomEntry)
	{
		ZTableHouse.Entry previousHouseEntry = _currentHouseEntry;
		_currentRoomEntry = currentRoomEntry;

		// A null currentRoomEntry means the coming-soon slot. It has no house, so the house
		// becomes null and the house panels clear their selection.
		if (currentRoomEntry == null) //Coming soon
		{
			backgroundBackUp.overrideSprite = null;
			if (previousRoomEntry == null)
			{
				backgroundImage.overrideSprite = null;
			}
			else
			{
				// DOComplete(true) finishes any fade still running, and its OnComplete, before the
				// new fade starts. Without it, an older callback could set a stale sprite after
				// the new one.
				backgroundImage.DOComplete(true);
				backgroundImage.DOColor(new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0),
					0.5f).OnComplete(() =>
					{          //Alpha 动画结束后切换背景图 (因为白色的图是半透明的, 在图的切换瞬间效果并不干净, 故此处CG美术已经调整了)
						backgroundImage.overrideSprite = null;
						backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 1);
					});
			}

			// UpdateDescription(true) returns at once. The description only changes through
			// OnHouseChanged, which passes false.
			UpdateDescription(true);
			_currentHouseEntry = null;
			_houseListPanel.SetSelectedHouse(_currentHouseEntry);
			if (previousHouseEntry != null)
				OnHouseChanged(false);
		}
		else
		{
			// Read once and reused, because every ownedHouses read sends an event.
			ZOwnedHousesData ownedHousesData = ownedHouses;
			bool isCurrentRoomUnlocked = ownedHousesData.isRoomUnlocked(currentRoomEntry);

			// The bottom image gets the new sprite at once. The top image then fades out over 0.5
			// s to reveal it, takes the same sprite and returns to alpha 1.
			Sprite sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(currentRoomEntry.BackgroundUnlock);	//读取背景图
			backgroundBackUp.overrideSprite = sprite;
			// Locked rooms get grayscale 1 and unlocked rooms get 0. The value is captured in the
			// fade callback, so the top image ends with the same value as the bottom one.
			backgroundBackUp.material.SetFloat("_grayScale", !isCurrentRoomUnlocked ? 1 : 0);

			if (previousRoomEntry == null)
			{
				backgroundImage.overrideSprite = sprite;
				backgroundImage.material.SetFloat("_grayScale", !isCurrentRoomUnlocked ? 1 : 0);
			}
			else
			{
				backgroundImage.DOComplete(true);
				backgroundImage.DOColor(new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0),
					0.5f).OnComplete(() => //Alpha 动画结束后切换背景图 (因为白色的图是半透明的, 在图的切换瞬间效果并不干净, 故此处CG美术已经调整了)
					{
						backgroundImage.overrideSprite = sprite;
						backgroundImage.material.SetFloat("_grayScale", !isCurrentRoomUnlocked ? 1 : 0);
						backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 1);
					});
			}

			UpdateDescription(true);
			// The current house is updated even while house UI updates are paused, so ChangeHouse
			// and FocusInCurrentHouse see the real house.
			_currentHouseEntry = ownedHousesData.getHouseContainingRoom(currentRoomEntry);
			// During a snap started by a house click, rooms of other houses pass the centre.
			// Skipping this block keeps the clicked house highlighted until OnViewSnapItemFinished
			// clears the flag.
			if(!_stopUpdatingHouseUi)
			{
				_houseListPanel.SetSelectedHouse(_currentHouseEntry);

				if (previousHouseEntry != _currentHouseEntry)
					OnHouseChanged(false);
			}
		}
	}

	/// <summary>
	/// Only a click moves the room list. Changes that come from scrolling just refresh the
	/// description, which avoids a loop between the two panels.
	/// </summary>
	private void OnHouseChanged(bool fromClick)
	{
		if (fromClick)
			_roomListPanel.FocusInCurrentHouse();
		UpdateDescription(false);
	}

	/// <summary>
	/// A null house shows the coming-soon text. Otherwise the house's Desc or LockedDesc is shown,
	/// depending on whether the house is unlocked.
	/// </summary>
	private void UpdateDescription(bool isRoom)
	{
		if(isRoom)
			return;
		
		if (_currentHouseEntry == null)
		{
			ZLocalizeLabel.SetText(description, "TID_CODE_NEW_ROOM_IS_COMING_SOON");
		}
		else
		{
			bool isUnlocked = ownedHouses.isHouseUnlocked(_currentHouseEntry);
			ZLocalizeLabel.SetText(description, !isUnlocked ? _currentHouseEntry.LockedDesc : _currentHouseEntry.Desc);
		}
	}

	/// <summary>
	/// Default panel whose hooks do nothing. Subclasses override Initialize to build their items
	/// and SetSelectedHouse to highlight one house; SetSelectedHouse can receive null for the
	/// coming-soon slot.
	/// </summary>
	private class ZMainHouseBasePanel : ZComponentBase
	{
		public virtual void Initialize()
		{
		}

		public virtual void SetSelectedHouse(ZTableHouse.Entry houseEntry)
		{
		}

		/// <summary>
		/// Attached to the trailing coming-soon entry of either house panel. Its child "button"
		/// only shows a translated tip.
		/// </summary>
		protected class ZComingSoonPanel : ZComponentBase
		{
			private void Awake()
			{
				GameObject comingSoon = transform.Find("button").gameObject;
				Button comingSoonButton = comingSoon.GetComponent<Button>();
				comingSoonButton.onClick.AddListener(() =>
				{
					OnClicked();
				});
			}

			private void OnClicked()
			{
				GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NEW_HOUSE_IS_COMING_SOON")));
			}
		}
	}

	/// <summary>
	/// House selector with two modes: a collapsed houseButton, or an expanded loop list of all
	/// sorted houses followed by one coming-soon item. Selection is tracked per visible
	/// ZHouseRootPanel by house Id.
	/// </summary>
	private class ZMainHouseListPanel : ZMainHouseBasePanel
	{
		private GameObject _houseButtonGo;
		private GameObject _housesRootGo;

		private LoopListView2 _housesListView;

		private ZMainRoomChapterDialog _mainRoomChapterDialog;

		private void Awake()
		{
			_houseButtonGo = transform.Find("houseButton").gameObject;
			_housesRootGo = transform.Find("housesRoot").gameObject;

			// Starts collapsed. OnHouseButtonClick expands the list, and the backButton collapses
			// it again.
			_houseButtonGo.SetActive(true);
			_housesRootGo.SetActive(false);

			Button houseButton = _houseButtonGo.GetComponent<Button>();
			houseButton.onClick.AddListener(() =>
			{
				OnHouseButtonClick();
			});

			// housesRoot
			GameObject scrollViewGo = _housesRootGo.transform.Find("scrollListRoot/ScrollView").gameObject;
			_housesListView = scrollViewGo.GetComponent<LoopListView2>();

			GameObject closeButtonGo = _housesRootGo.transform.Find("backButton").gameObject;
			Button closeButton = closeButtonGo.GetComponent<Button>();
			closeButton.onClick.AddListener(() =>
			{
				OnCloseHousesList();
			});

			GameObject houseRootGo = scrollViewGo.transform.Find("Viewport/Content/houseRoot").gameObject;
			houseRootGo.AddComponent<ZHouseRootPanel>();
			GameObject comingSoonGo = scrollViewGo.transform.Find("Viewport/Content/comingSoon").gameObject;
			comingSoonGo.AddComponent<ZComingSoonPanel>();

			// Found through the parent hierarchy, so this panel must sit under the dialog's
			// GameObject.
			_mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
		}

		public override void Initialize()
		{
			ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;
			// One extra item for the coming-soon entry. For example, 3 houses give 4 items, and
			// index 3 is coming soon.
			_housesListView.InitListView(ownedHousesData.sortedEntries.Count + 1, OnGetHouseByIndex);

			// Centres the owned current house without animation.
			FocusInHouse(ownedHousesData.currentHouse.entry);
		}

		/// <summary>
		/// Only searches items the loop list has currently created. If the house's item is not
		/// among them, nothing is selected and the list does not snap. A null entry is ignored,
		/// which leaves the coming-soon slot unhighlighted here.
		/// </summary>
		public override void SetSelectedHouse(ZTableHouse.Entry houseEntry)
		{
			if (houseEntry == null) return;

			// find target item by entry
			ZHouseRootPanel targetItem = null;
			for (int i = 0; i < _housesListView.ShownItemCount; i++)
			{
				LoopListViewItem2 itemToBackup = _housesListView.GetShownItemByIndex(i);
				if (itemToBackup != null)
				{
					ZHouseRootPanel houseRootPanel = itemToBackup.GetComponent<ZHouseRootPanel>();
					if (houseRootPanel != null && houseRootPanel.houseEntry.Id == houseEntry.Id)
					{
						targetItem = houseRootPanel;
						break;
					}
				}
			}

			// SelectHouse(false) updates the highlights without calling back into the dialog.
			// SnapToHouse then runs even if the item was already selected.
			if (targetItem == null) return;

			// select in panel
			targetItem.SelectHouse(false);

			// snap
			SnapToHouse(houseEntry);
		}

		private void OnHouseButtonClick()
		{
			_houseButtonGo.SetActive(false);
			_housesRootGo.SetActive(true);

			// Recomputes each visible item's selection from the centred room when the list opens,
			// because selection may have changed while it was hidden.
			for (int i = 0; i < _housesListView.ShownItemCount; i++)
			{
				LoopListViewItem2 item = _housesListView.GetShownItemByIndex(i);
				if (item != null)
				{
					ZHouseRootPanel houseRoot = item.GetComponent<ZHouseRootPanel>();
					if (houseRoot != null)
						houseRoot.SetSelected();
				}
			}
		}

		private void OnCloseHousesList()
		{
			_houseButtonGo.SetActive(true);
			_housesRootGo.SetActive(false);
		}

		/// <summary>
		/// The item count is recomputed from fresh data on each call. The last index gets the
		/// "comingSoon" prefab; all other indices get "houseRoot", initialised with
		/// sortedEntries[index]. Out-of-range indices return null.
		/// </summary>
		private LoopListViewItem2 OnGetHouseByIndex(LoopListView2 listView, int index)
		{
			ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;
			int housesCount = ownedHousesData.sortedEntries.Count + 1;
			if (index < 0 || index >= housesCount)
				return null;

			LoopListViewItem2 item = null;
			if (index == housesCount - 1)
			{
				item = listView.NewListViewItem("comingSoon");
			}
			else
			{
				item = listView.NewListViewItem("houseRoot");
				ZHouseRootPanel houseRoot = item.GetComponent<ZHouseRootPanel>();
				houseRoot.Init(ownedHousesData.sortedEntries[index]);
			}

			return item;
		}

		private void FocusInHouse(ZTableHouse.Entry houseEntry)
		{
			GoToHouse(houseEntry, false);
		}

		private void SnapToHouse(ZTableHouse.Entry houseEntry)
		{
			GoToHouse(houseEntry, true);
		}

		/// <summary>
		/// A house missing from sortedEntries gives index -1.
		/// </summary>
		private void GoToHouse(ZTableHouse.Entry houseEntry, bool isSnapping)
		{
			if (houseEntry == null)
				return;

			List<ZTableHouse.Entry> houseEntrys = _mainRoomChapterDialog.ownedHouses.sortedEntries;
			int index = houseEntrys.FindIndex(aHouseEntry => houseEntry.Id == aHouseEntry.Id);

			// The first shown item's size is used as the size of every item when working out the
			// centring offset.
			LoopListViewItem2 item0 = _housesListView.GetShownItemByIndex(0);

			if (isSnapping)
			{
				_housesListView.FinishSnapImmediately();
				_housesListView.SetSnapTargetItemIndex(index);
			}
			else
			{
				// Places the item so that it is centred. For example, with a viewport of 600 and
				// items of 200, the offset is (600 - 200) / 2 = 200.
				_housesListView.MovePanelToItemIndex(index, (_housesListView.ViewPortSize - item0.ItemSize)/2);
			}
		}

        /// <summary>
        /// One house item in the loop list. _selected switches between the "normal" and "selected"
        /// children, and selection is kept exclusive among visible items by UnselectOthers.
        /// </summary>
        protected class ZHouseRootPanel : ZComponentBase
		{
			private GameObject _normalGo;
			private GameObject _selectedGo;
			private Text _title;

			private bool _selected;
			private ZTableHouse.Entry _houseEntry;

			private ZMainRoomChapterDialog _mainRoomChapterDialog;

			private void Awake()
			{
				Button button = GetComponent<Button>();
				button.onClick.AddListener(() =>
				{
					OnClicked();
				});
			}

			public ZTableHouse.Entry houseEntry{ get { return _houseEntry; }}

			/// <summary>
			/// Runs every time the loop list creates this item for an index. UI children are looked
			/// up lazily, so they are found once even if Init runs more than once.
			/// </summary>
			public void Init(ZTableHouse.Entry houseEntry)
			{
				InitializeUiElements();

				_houseEntry = houseEntry;
				ZLocalizeLabel.SetText(_title, houseEntry.Title);

				// The owned current house starts selected and is pushed to the dialog with
				// fromClick false. That updates the description without moving the room list.
				_selected = _mainRoomChapterDialog.ownedHouses.currentHouse.entry.Id == houseEntry.Id;
				if(_selected)
					_mainRoomChapterDialog.ChangeHouse(_houseEntry, false);

                UpdateUi();
			}

			/// <summary>
			/// Selection follows the house of the centred room. The coming-soon slot maps to the
			/// last sorted house.
			/// </summary>
			public void SetSelected()
			{
				ZOwnedHousesData ownedHousesData = _mainRoomChapterDialog.ownedHouses;

				int houseId = -1;
				if (_mainRoomChapterDialog.roomListPanel.isCurrentRoomComingSoon)
				{
					List<ZTableHouse.Entry> houseEntryList = ownedHousesData.sortedEntries;
					houseId = houseEntryList[houseEntryList.Count -1].Id;
				}
				else
				{
					houseId = ownedHousesData.getHouseContainingRoom(_mainRoomChapterDialog.roomListPanel.currentRoomEntry).Id;
				}

				_selected = houseId == _houseEntry.Id;

				UpdateUi();
			}

			/// <summary>
			/// Clicking an already selected house does nothing. Otherwise this item is highlighted,
			/// every other visible item is cleared, and only a real click asks the dialog to change
			/// house.
			/// </summary>
			public void SelectHouse(bool fromClick)
			{
				if (_selected) return;

				Select();
				UnselectOthers();

				if (fromClick)
					_mainRoomChapterDialog.ChangeHouse(_houseEntry, true);
			}

            private void InitializeUiElements()
            {
                if (_normalGo == null)
                    _normalGo = transform.Find("normal").gameObject;
                if (_selectedGo == null)
                    _selectedGo = transform.Find("selected").gameObject;
                if (_title == null)
                    _title = transform.Find("title").GetComponent<Text>();
                if (_mainRoomChapterDialog == null)
                    _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
            }

			private void OnClicked()
			{
				SelectHouse(true);
            }

            private void Select()
			{
				if (_selected) return;

				_selected = true;
				UpdateUi();
			}

			private void Unselect()
			{
				if (!_selected) return;

				_selected = false;
				UpdateUi();
			}

			/// <summary>
			/// Walks the shown items of the list that owns this item. Items not currently shown
			/// keep whatever state they had.
			/// </summary>
			private void UnselectOthers()
			{
				LoopListViewItem2 item = GetComponent<LoopListViewItem2>();
				LoopListView2 listView = item.ParentListView;
				for (int i = 0; i < listView.ShownItemCount; i++)
				{
					LoopListViewItem2 itemToBackup = listView.GetShownItemByIndex(i);
					if (itemToBackup != null && itemToBackup != item)
					{
						ZHouseRootPanel houseRoot = itemToBackup.GetComponent<ZHouseRootPanel>();
						if (houseRoot != null)
							houseRoot.Unselect();
					}
				}
			}

			private void UpdateUi()
			{
				_normalGo.SetActive(!_selected);
				_selectedGo.SetActive(_selected);
			}
		}
	}

	/// <summary>
	/// Horizontal room carousel. Its items are a left padding, one panel per filtered room, a
	/// coming-soon panel and a right padding. Each frame it scales the panels by position and picks
	/// the room crossing the viewport centre as current, which drives the lights, the buttons and
	/// the dialog.
	/// </summary>
	private class ZMainRoomListPanel : ZComponentBase
	{
		/// <summary>
		/// Fractions of the viewport width that split the scale curve. It rises from 0.6 at the
		/// left edge to 0.7 at 0.2, then to 1.0 at 0.5, falls to 0.7 at 0.8 and to 0.6 at the right
		/// edge.
		/// </summary>
		private const float LEFT_SHARP_CHANGE_POINT = 0.2f;
		private const float MAX_SIZE_POINT = 0.5f;
		private const float RIGHT_SHARP_CHANGE_POINT = 0.8f;

		private const float MIN_ITEM_SCALE = 0.6f;
		private const float SHARP_CHANGE_ITEM_SCALE = 0.7f;
		private const float MAX_ITEM_SCALE = 1.0f;

		/// <summary>
		/// The items added around the filtered rooms: left padding, coming-soon panel and right
		/// padding.
		/// </summary>
		private const int EXTRA_ITEM_COUNT = 3;

		private LoopListView2 _roomsListView;
		private RectTransform _viewportRectTransform;

		private ZRoomPanel _previousRoom;
		private ZRoomPanel _currentRoom;

		private ZMainRoomChapterDialog _mainRoomChapterDialog;
		
		private int _numberOfRoomsInViewport;

		private GameObject _buttonsGo;
		private GameObject _buttonUndownloadedGo;
		private GameObject _buttonDownloadingGo;
		private GameObject _buttonUnlockedGo;
		
		private void Awake()
		{

			_mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();

			GameObject scrollViewGo = transform.Find("scrollListRoot/ScrollView").gameObject;
			_roomsListView = scrollViewGo.GetComponent<LoopListView2>();
			// When a snap finishes, the flag that paused house highlighting is cleared.
			_roomsListView.mOnSnapItemFinished = OnViewSnapItemFinished;

			_viewportRectTransform = scrollViewGo.transform.Find("Viewport").GetComponent<RectTransform>();
			RectTransform contentRectTransform = _viewportRectTransform.Find("Content").GetComponent<RectTransform>();

			RectTransform roomRectTransform = contentRectTransform.transform.Find("room").GetComponent<RectTransform>();
			roomRectTransform.gameObject.AddComponent<ZRoomPanel>();

			RectTransform leftPaddingRectTransform = contentRectTransform.Find("leftPadding").GetComponent<RectTransform>();
			RectTransform rightPaddingRectTransform = contentRectTransform.Find("rightPadding").GetComponent<RectTransform>();


			// Pads each end by half the free width, clamped at 0, so the first and last rooms can
			// reach the centre. For example, a viewport of 1080 and a room of 360 give padding of
			// 360.
			float paddingWidth = Mathf.Max(0, (_viewportRectTransform.rect.width - roomRectTransform.rect.width) / 2);
			leftPaddingRectTransform.sizeDelta = new Vector2(paddingWidth, leftPaddingRectTransform.rect.height);
			rightPaddingRectTransform.sizeDelta = new Vector2(paddingWidth, rightPaddingRectTransform.rect.height);

			// Used by GoToRoom to move close to a distant target before snapping. With the example
			// sizes, floor(1080 / 360) = 3.
			_numberOfRoomsInViewport = Mathf.FloorToInt(_viewportRectTransform.rect.width/roomRectTransform.rect.width);

			_buttonsGo = transform.Find("buttons").gameObject;
			
			Button confirmButton = _buttonsGo.GetComponent<Button>();
			confirmButton.onClick.AddListener(() =>
			{
				OnEnterButtonClicked();
			});
			
			_buttonUndownloadedGo = transform.Find("buttons/undownloaded_button").gameObject;
			_buttonDownloadingGo = transform.Find("buttons/downloading_button").gameObject;
			_buttonUnlockedGo = transform.Find("buttons/unlocked_button").gameObject;
		}

		private void Start()
		{
			AdjustAllRoomPanelsSize();
		}
		
		/// <summary>
		/// The dialog's house highlight resumes only here, after any snap, including snaps that
		/// were not started by a house click.
		/// </summary>
		public void OnViewSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
		{
			_mainRoomChapterDialog.stopUpdatingHouseUi = false;
		}

		public bool isCurrentRoomComingSoon
		{
			get { return _currentRoom.isComingSoon; }
		}

		public ZTableRoom.Entry currentRoomEntry
		{
			get { return _currentRoom.roomEntry; }
		}

		private ZRoomPanel currentRoom { get { return _currentRoom; } }

		/// <summary>
		/// Item count is filtered rooms plus 3. A roomId that is missing from the filtered list
		/// gives FindIndex -1, so the list centres item 0, the left padding.
		/// </summary>
		public void InitializeRoomsList(int roomId)
		{
			_roomsListView.InitListView(_mainRoomChapterDialog.FilterRoomEntries.Count + EXTRA_ITEM_COUNT, OnGetRoomByIndex);
			FocusInRoom(ZTableManager.Instance.GetRoomByID(roomId));
		}

		/// <summary>
		/// Picks the first filtered room whose house has the dialog's current house Id. If there is
		/// none, roomEntry stays null and the snap goes to the coming-soon slot.
		/// </summary>
		public void FocusInCurrentHouse()
		{
			ZTableHouse.Entry currentHouseEntry = _mainRoomChapterDialog.currentHouseEntry;

			ZTableRoom.Entry roomEntry = null;
			foreach (ZTableRoom.Entry item in _mainRoomChapterDialog.FilterRoomEntries)
			{
				ZTableHouse.Entry houseEntry = FennoDorTableTools.FindHouseForRoom(item.Id);

				if (houseEntry != null)
				{
					if (currentHouseEntry.Id == houseEntry.Id)
					{
						roomEntry = item;
						break;
					}
				}
			}

			// fromHouseClick true pauses the house highlight until the snap ends.
			SnapToRoom(roomEntry, true);
		}

		/// <summary>
		/// Runs every frame, so both the scales and the current-room detection follow drags and
		/// snaps continuously.
		/// </summary>
		private void Update()
		{
			AdjustAllRoomPanelsSize();
		}

		private void AdjustAllRoomPanelsSize()
		{
			for (int i = 0; i < _roomsListView.ShownItemCount; i++)
			{
				LoopListViewItem2 itemToBackup = _roomsListView.GetShownItemByIndex(i);
				if (itemToBackup != null)
				{
					ZRoomPanel roomPanel = itemToBackup.GetComponent<ZRoomPanel>();
					if (roomPanel != null)
					{
						AdjustRoomPanelSize(roomPanel);
					}
				}
			}
		}

		/// <summary>
		/// Measures the panel in viewport space. localPosition is taken as its left edge and
		/// rect.width is added for its right edge, and viewport x from 0 to its width counts as the
		/// visible span.
		/// </summary>
		private void AdjustRoomPanelSize(ZRoomPanel roomPanel)
		{
			RectTransform roomRectTransform = roomPanel.rectTransform;
			Vector2 topLeft = roomRectTransform.localPosition;
			Vector2 bottomRight = new Vector2(roomRectTransform.localPosition.x + roomRectTransform.rect.width, roomRectTransform.localPosition.y);
			Vector2 topLeftPointInWorldSpace = roomRectTransform.parent.TransformPoint(topLeft);
			Vector2 bottomRightPointInWorldSpace = roomRectTransform.parent.TransformPoint(bottomRight);
			Vector2 topLeftPointInViewportLocalSpace = _viewportRectTransform.InverseTransformPoint(topLeftPointInWorldSpace);
			Vector2 bottomRightPointInViewportLocalSpace = _viewportRectTransform.InverseTransformPoint(bottomRightPointInWorldSpace);

			float centerXPointInViewportLocalSpace = topLeftPointInViewportLocalSpace.x + (bottomRightPointInViewportLocalSpace.x - topLeftPointInViewportLocalSpace.x) / 2.0f;

			float widthInViewport = _viewportRectTransform.rect.width;

			// The panel whose horizontal extent contains the viewport midpoint becomes current.
			// TrySwitchCurrentRoom ignores a panel that is already current.
			if ((widthInViewport / 2 >= topLeftPointInViewportLocalSpace.x) && (widthInViewport / 2 <= bottomRightPointInViewportLocalSpace.x))
			{
				TrySwitchCurrentRoom(roomPanel);
			}

			// Piecewise-linear scale from the panel centre c and viewport width w. For example,
			// with w = 1000 and c = 350, the scale is 0.7 + 0.3 * (150 / 300) = 0.85. With c =
			// 900, it is 0.7 - 0.1 * (100 / 200) = 0.65. The divisors repeat the breakpoint
			// fractions as literals, so those values and the constants must change together for
			// the segments to meet.
			float scale = 1;
			if (centerXPointInViewportLocalSpace <= 0 || centerXPointInViewportLocalSpace >= widthInViewport)
			{
				scale = MIN_ITEM_SCALE;
			}
			else if (centerXPointInViewportLocalSpace <= LEFT_SHARP_CHANGE_POINT * widthInViewport)
			{
				scale = MIN_ITEM_SCALE + (SHARP_CHANGE_ITEM_SCALE - MIN_ITEM_SCALE) * (centerXPointInViewportLocalSpace/(LEFT_SHARP_CHANGE_POINT * widthInViewport));
			}
			else if (centerXPointInViewportLocalSpace <= MAX_SIZE_POINT * widthInViewport)
			{
				scale = (SHARP_CHANGE_ITEM_SCALE) + (MAX_ITEM_SCALE - SHARP_CHANGE_ITEM_SCALE) * (
					        (centerXPointInViewportLocalSpace - LEFT_SHARP_CHANGE_POINT * widthInViewport)/(((0.5f - 0.2f) * widthInViewport))
				        );
			}
			else if (centerXPointInViewportLocalSpace <= RIGHT_SHARP_CHANGE_POINT * widthInViewport)
			{
				scale = (MAX_ITEM_SCALE) - (MAX_ITEM_SCALE - SHARP_CHANGE_ITEM_SCALE) * (
					        (centerXPointInViewportLocalSpace - MAX_SIZE_POINT * widthInViewport)/(((0.8f - 0.5f) * widthInViewport))
				        );
			}
			else
			{
				scale = (SHARP_CHANGE_ITEM_SCALE) - (SHARP_CHANGE_ITEM_SCALE - MIN_ITEM_SCALE) * (
					        (centerXPointInViewportLocalSpace - RIGHT_SHARP_CHANGE_POINT * widthInViewport)/(((1.0f - 0.8f) * widthInViewport))
				        );
			}

			roomPanel.SetScale(scale);
		}

		/// <summary>
		/// With 4 filtered rooms the count is 7. Index 0 is the left padding, 1 to 4 are rooms
		/// realList[index - 1], 5 is coming soon and 6 is the right padding. So a filtered index i
		/// is list item i + 1, and the coming-soon slot is list item realList.Count + 1.
		/// </summary>
		private LoopListViewItem2 OnGetRoomByIndex(LoopListView2 listView, int index)
		{
			List<ZTableRoom.Entry> realList = _mainRoomChapterDialog.FilterRoomEntries;

			int count = realList.Count + ZMainRoomListPanel.EXTRA_ITEM_COUNT;
			if(index < 0 || index >= count)
				return null;
			
			LoopListViewItem2 item = null;
			if (index == 0)
			{
				item = listView.NewListViewItem("leftPadding");
			}
			else if (index == count - 1)
			{
				item = listView.NewListViewItem("rightPadding");
			}
			else
			{
				item = listView.NewListViewItem("room");
				ZRoomPanel roomPanel = item.GetComponent<ZRoomPanel>();
				if (index == count - ZMainRoomListPanel.EXTRA_ITEM_COUNT + 1)
				{
					roomPanel.Init(null, null, RoomStateChange);
				}
				else
				{
					// The entry returned here becomes the panel's "previous room", whose unlocked
					// data decides the level-lock tip.
					ZTableRoom.Entry roomEntry = realList[index - 1];
					ZTableRoom.Entry prevRoomEntry = FennoDorTableTools.GetUnlockSelfRoomEntry(roomEntry.Id);

					roomPanel.Init(prevRoomEntry,roomEntry, RoomStateChange);
				}
			}

			return item;
		}

		/// <summary>
		/// Remembers the old panel so that its light can fade out and its entry can be passed on as
		/// the previous room.
		/// </summary>
		private void TrySwitchCurrentRoom(ZRoomPanel roomPanel)
		{
			if (_currentRoom != roomPanel)
			{
				_previousRoom = _currentRoom;
				_currentRoom = roomPanel;
				OnRoomChanged();
			}
		}

		private void OnRoomChanged()
		{
			FennoDorEventComponent eventComponent = GetEventComp();
			eventComponent.Send(GameEvents.PlaySound.Create("ui_room_change"));

			if (_previousRoom != null)
			{
				_previousRoom.HideLight();
			}
			
			_currentRoom.ShowLight();
			
			updateButton();

			// A previous coming-soon panel also passes null here, because its roomEntry is null.
			_mainRoomChapterDialog.OnRoomChanged(_previousRoom == null ? null : _previousRoom.roomEntry, _currentRoom.roomEntry);
		}

		private void FocusInRoom(ZTableRoom.Entry roomEntry)
		{
			GoToRoom(roomEntry, false, false);
		}

		private void SnapToRoom(ZTableRoom.Entry roomEntry, bool fromHouseClick)
		{
			GoToRoom(roomEntry, true, fromHouseClick);
		}

		/// <summary>
		/// Works in filtered indices and adds 1 to get list item indices. A null entry targets
		/// realList.Count, the coming-soon slot.
		/// </summary>
		private void GoToRoom(ZTableRoom.Entry roomEntry, bool isSnapping, bool fromHouseClick)
		{
			List<ZTableRoom.Entry> realList = _mainRoomChapterDialog.FilterRoomEntries;

			int index = -1;
			if (roomEntry == null)
			{
				index = realList.Count;
			}
			else
			{
				index = realList.FindIndex(aRoomEntry => roomEntry.Id == aRoomEntry.Id);
			}

			// 修如果旧game切到新game，又想通过切主屋到地下室，传送界面定位到新game，再切回主屋，传送界面定位到旧game.......的问题
			if(isSnapping)
			{
				// If the target is already created, the list simply snaps to it. Otherwise it
				// first jumps so that the snap starts close to the target.
				LoopListViewItem2 item = _roomsListView.GetShownItemByItemIndex(index + 1);
				if (item == null)
				{
					// direct to index "index"
					int currentIndex = -1;
					// The centred panel's filtered index. Coming soon counts as realList.Count, so
					// it compares correctly with forward targets.
					if(currentRoom.isComingSoon)
					{
						currentIndex = realList.Count;
					}
					else
					{
						currentIndex = currentRoomEntry != null
							? realList.FindIndex(aRoomEntry => aRoomEntry.Id == currentRoomEntry.Id)
							: -1;
					}

					// 开启需要先定位到index-3，再定位到index
					if(currentIndex < index)
					{
						// When moving forward, the target is placed _numberOfRoomsInViewport items
						// to the right of the jump point, so the snap covers only a few items.
						_roomsListView.MovePanelToItemIndex(index + 1 - _numberOfRoomsInViewport, 0);
					}
					else
					{
						_roomsListView.MovePanelToItemIndex(index + 1, 0);
					}
				}
				
				// Ends any snap in progress before the new target is set.
				_roomsListView.FinishSnapImmediately();
				if (fromHouseClick) _mainRoomChapterDialog.stopUpdatingHouseUi = true;
				_roomsListView.SetSnapTargetItemIndex(index + 1);
			}
			else
			{
				// Item 1 is the first room panel, used as the item size for centring: (viewport -
				// item) / 2.
				LoopListViewItem2 item1 = _roomsListView.GetShownItemByIndex(1);
				_roomsListView.MovePanelToItemIndex(index + 1, (_roomsListView.ViewPortSize - item1.ItemSize)/2);
			}
		}

        #region Tip
        /// <summary>
        /// Locked rooms and coming soon hide all buttons. Otherwise the state is unlocked or
        /// decorated, so unlocked_button is always active here, while the downloading and
        /// undownloaded buttons follow the resource state.
        /// </summary>
        private void updateButton()
        {
	        if (_currentRoom.isLocked || _currentRoom.isComingSoon)
	        {
		        _buttonsGo.SetActive(false);
	        }
	        else
	        {
		        _buttonsGo.SetActive(true);

		        _buttonDownloadingGo.SetActive(_currentRoom.isDownloading);
		        _buttonUndownloadedGo.SetActive(_currentRoom.isUndownloaded);
		        _buttonUnlockedGo.SetActive(_currentRoom.isUnlocked||_currentRoom.isDecorated);
	        }
        }

		/// <summary>
		/// Works because the current room's OnClicked acts directly instead of snapping.
		/// </summary>
		private void OnEnterButtonClicked()
		{
			_currentRoom.OnClicked();
		}
		
		/// <summary>
		/// Given to every room panel as its resource-state callback. Only a change on the centred
		/// room refreshes the buttons.
		/// </summary>
		private void RoomStateChange(int id)
		{
			//当前房间发生了变化
			if (_currentRoom != null && _currentRoom.roomEntry != null && _currentRoom.roomEntry.Id == id)
			{
				updateButton();
			}
		}
        #endregion
        /// <summary>
        /// One room item. _state comes from unlock data, or from the coming-soon slot when the
        /// entry is null, and _resourceState comes from download events. UpdateUi combines the two
        /// into visible children.
        /// </summary>
        private class ZRoomPanel : ZComponentBase
		{
			private const float LIGHT_FADE_IN_OUT_INTERVAL = 0.3f;

			private enum State
			{
				locked, unlocked, decorated, comingSoon
			}
			
			private enum ResourceState
			{
				undownloaded, downloading, downloaded
			}

			private ZTableRoom.Entry _roomEntry;
			private ZRoomData _prevUnlockRoomData;
			private RectTransform _rectTransform;
			private RectTransform _rootRectTransform;
			
			private Image _icon;
			private Text _title;
			private GameObject _lockedGo;

			private GameObject _unlockedGo;
			private CanvasGroup _unlockedLight;

			private CanvasGroup _decoratedLight;
			
			private GameObject _decoratedGo;

			private GameObject _comingSoonGo;

			private GameObject _downloadingGo;
			private GameObject _undownloadedGo;
			private GameObject _newRoomHintGo;
			private GameObject _lockLevelGo;
            private GameObject _eventHintGo;

			private Text _lockLevelText;
			private Image _progressDownload;
			private GameObject _backgroundGo;
			
			private State _state;
			private ResourceState _resourceState;
			
			private ZMainRoomListPanel _roomListPanel;
			private ZMainRoomChapterDialog _mainRoomChapterDialog;

			public Action<ZResourceStatus,float> updaterCallback;
			private Action<int> _resourceStateChanged;

			/// <summary>
			/// True only for a locked room, inside the player's own home, whose previous room has
			/// enough beauty but not enough level. It selects the level tip instead of the plain
			/// locked tip.
			/// </summary>
			private bool isLockLevel;

            /// <summary>
            /// Child names are looked up under "root", except the two lights, which are direct
            /// children. Both lights start hidden at alpha 0.
            /// </summary>
            private void Awake()
            {
                _rectTransform = GetComponent<RectTransform>();

                _rootRectTransform = _rectTransform.Find("root").GetComponent<RectTransform>();
                _icon = _rootRectTransform.Find("icon").GetComponent<Image>();
                _title = _rootRectTransform.Find("title").GetComponent<Text>();
                _lockedGo = _rootRectTransform.Find("locked").gameObject;

                _unlockedGo = _rootRectTransform.Find("normal").gameObject;
                _unlockedLight = _rectTransform.Find("unlocked_light").gameObject.GetComponent<CanvasGroup>();
                _unlockedLight.alpha = 0;
                _decoratedLight = _rectTransform.Find("decorated_light").gameObject.GetComponent<CanvasGroup>();
                _decoratedLight.alpha = 0;

                _unlockedLight.gameObject.SetActive(false);
                _decoratedLight.gameObject.SetActive(false);

                _decoratedGo = _rootRectTransform.Find("higher").gameObject;
                _comingSoonGo = _rootRectTransform.Find("comingsoon").gameObject;

                _downloadingGo = _rootRectTransform.Find("downloading").gameObject;
                _undownloadedGo = _rootRectTransform.Find("undownload").gameObject;

                _newRoomHintGo = _rootRectTransform.Find("new_room_hint").gameObject;
                _progressDownload = _rootRectTransform.Find("downloading/di/tiao/progress_download").GetComponent<Image>();

                _backgroundGo = _rootRectTransform.Find("background").gameObject;

                _lockLevelGo = _rootRectTransform.Find("lock_tips").gameObject;
                _lockLevelText = _rootRectTransform.Find("lock_tips/lock_text").GetComponent<Text>();
                _eventHintGo = _rootRectTransform.Find("event_room_hint").gameObject;

                _progressDownload.fillAmount = 0;

                _roomListPanel = GetComponentInParent<ZMainRoomListPanel>();

                Button button = GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    OnClicked();
                });

                _mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
            }

            public bool isComingSoon
			{
				get { return _roomEntry == null; }
			}

			public ZTableRoom.Entry roomEntry
			{
				get { return _roomEntry; }
			}

			public RectTransform rectTransform
			{
				get { return _rectTransform; }
			}

			public bool isLocked
			{
				get { return _state == State.locked; }
			}

			public bool isUnlocked
			{
				get { return _state == State.unlocked; }
			}
		
			public bool isDecorated
			{
				get { return _state == State.decorated; }
			}

			public bool isUndownloaded
			{
				get { return _resourceState == ResourceState.undownloaded; }
			}

			public bool isDownloading
			{
				get { return _resourceState == ResourceState.downloading; }
			}

			public bool isDownloaded
			{
				get { return _resourceState == ResourceState.downloaded; }
			}

			/// <summary>
			/// Called from OnGetRoomByIndex each time this item is given to an index. All state
			/// follows from roomEntry: null means coming soon and shows no icon or title.
			/// </summary>
			public void Init(ZTableRoom.Entry prevRoomEntry, ZTableRoom.Entry roomEntry, Action<int> resourceStateChanged)
			{
				_roomEntry = roomEntry;
				_resourceStateChanged = resourceStateChanged;
				isLockLevel = false;

				if (isComingSoon)
				{
					_icon.enabled = false;
					_title.enabled = false;
		            _state = State.comingSoon;
				}
				else
				{
					_icon.enabled = true;
					_title.enabled = true;
					ZRoomData unlockedRoomData;
					
					string iconUrl = null;
					// Unlocked rooms take their icon from the entry, or from the selected show id
					// of the furniture group IconFurnitureGroup. Id 0, or an invalid selection,
					// falls back to icon index 0.
					bool shouldDownload = _mainRoomChapterDialog.ownedHouses.isRoomUnlocked(_roomEntry, out unlockedRoomData);
					if (shouldDownload)
					{
						if (unlockedRoomData.decorated)
						{
							_state = State.decorated;
						}
						else
						{
							_state = State.unlocked;
						}
							
						if (_roomEntry.IconFurnitureGroup == 0)
						{
							iconUrl = _roomEntry.GetIconByIndex(0);
						}
						else
						{
							ZFurnitureGroupData furnitureGroupData = unlockedRoomData.getFurnitureGroup(_roomEntry.IconFurnitureGroup);
							if (furnitureGroupData.selectShowIdInvalid)
							{
								iconUrl = _roomEntry.GetIconByIndex(0);
							}
							else
							{
								iconUrl = _roomEntry.GetIconByIndex(furnitureGroupData.selectShowId);
							}
						}

						updaterCallback = UpdateChange;
						FennoDorEventComponent eventComponent = GetEventComp();
						// The first callback sets the starting resource state: None is
						// undownloaded, Downloading is downloading, and any other status is
						// downloaded. updaterCallback then receives later progress through
						// UpdateChange.
						eventComponent.Send(GameEvents.InitRoomDownloadState.Create(_roomEntry, (ZResourceStatus status) =>
						{
							if (status == ZResourceStatus.None)
							{
								ChangeResourceState(ResourceState.undownloaded);
							}
							else if (status == ZResourceStatus.Downloading)
							{
								ChangeResourceState(ResourceState.downloading);
							}
							else
							{
								ChangeResourceState(ResourceState.downloaded);
							}
						},
						updaterCallback));
					}
					else
					{
			            iconUrl = _roomEntry.IconLocked;
			            _state = State.locked;

			            // The previous room's unlocked data, possibly null, feeds both isLockLevel
			            // and the level text in UpdateUi.
			            _prevUnlockRoomData = _mainRoomChapterDialog.ownedHouses.getUnlockedRoom(prevRoomEntry);
                        if(_mainRoomChapterDialog.isInMySweetHome)
                        {
					        if (_prevUnlockRoomData != null && _prevUnlockRoomData.IsBeautyEnoughAndNotLevelEnough)
                            {
                                isLockLevel = true ;
                            }
                        }
                        else
                        {
                            isLockLevel = false ;
                        }

					}

					// The icon is loaded synchronously from whichever path was chosen above.
					_icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconUrl);
					ZLocalizeLabel.SetText(_title, _roomEntry.Title);
				}

				UpdateUi();
			}

			/// <summary>
			/// Rebuilds every child's visibility from _state and _resourceState, so it is safe to
			/// call after either one changes.
			/// </summary>
			private void UpdateUi()
			{
				_lockedGo.SetActive(_state == State.locked);
				
				// The normal frame for an unlocked room shows only once it is downloaded. The
				// decorated frame shows regardless of download state.
				_unlockedGo.SetActive(_state == State.unlocked && _resourceState == ResourceState.downloaded);
				_decoratedGo.SetActive(_state == State.decorated);
				_comingSoonGo.SetActive(_state == State.comingSoon);
				
				// Download indicators apply only to unlocked or decorated rooms.
				_downloadingGo.SetActive(_resourceState == ResourceState.downloading && (_state == State.unlocked || _state == State.decorated));
				_undownloadedGo.SetActive(_resourceState == ResourceState.undownloaded && (_state == State.unlocked || _state == State.decorated));

				_backgroundGo.SetActive(!(_state == State.decorated));
				
				// Only the light objects are switched on here. Their alpha is driven by ShowLight
				// and HideLight.
				_unlockedLight.gameObject.SetActive(_state == State.unlocked);
				_decoratedLight.gameObject.SetActive(_state == State.decorated);

				_lockLevelGo.SetActive(false);

                _eventHintGo.SetActive(false);
                if(_roomEntry != null && _roomEntry.Type == "event" && _state == State.unlocked)
                {
                    _eventHintGo.SetActive(true);
                }

				// The level text uses the previous room's LevelNextRoom. Without previous room
				// data, the tip shows without setting that text.
				if(_state == State.locked && isLockLevel)
				{
					_lockLevelGo.SetActive(true);
					if(_prevUnlockRoomData != null)
					{
						ZLocalizeLabel.SetText(_lockLevelText,"TID_CODE_NEXT_ROOM_LEVEL", _prevUnlockRoomData.entry.LevelNextRoom);
					}
				}

				// The new-room marker appears only in the player's own home, and only on the room
				// whose Id matches the hint.
				if (_mainRoomChapterDialog.isInMySweetHome)
				{
					FennoDorEventComponent eventComponent = GetEventComp();
					eventComponent.Send(GameEvents.ZGH_CheckNewRoomHint.Create((FennoDorHomeLogic.NewRoomHint newRoomHint) =>
					{
						_newRoomHintGo.SetActive(newRoomHint.shouldShowHintInRoomListDialog() && _roomEntry != null && newRoomHint.getNewRoomIdInRoomListDialog() == _roomEntry.Id);
					}));
				}
				else
				{
					_newRoomHintGo.SetActive(false);
				}
				
				
			}

			/// <summary>
			/// Progress callback from the download system. Downloading updates the bar and moves
			/// undownloaded to downloading, None resets to undownloaded, and BundleUnuse counts as
			/// downloaded. Other statuses are ignored.
			/// </summary>
			private void UpdateChange(ZResourceStatus status, float progress)
			{
				if (status == ZResourceStatus.Downloading)
				{
					if (_progressDownload != null)
					{
						_progressDownload.fillAmount = progress;
					}
					
					if (isUndownloaded)
					{
						ChangeResourceState(ResourceState.downloading);
					}
				}
				else if (status == ZResourceStatus.None)
				{
					ChangeResourceState(ResourceState.undownloaded);
				}
				else if (status == ZResourceStatus.BundleUnuse)
				{
					ChangeResourceState(ResourceState.downloaded);
				}
				else if(status == ZResourceStatus.LoadFail)
				{
					// A load failure empties the progress bar but leaves _resourceState as it was.
					if (_progressDownload)
					{
						Debug.Log("UpdateChange download error fillAmount:" + _progressDownload.fillAmount);
						_progressDownload.fillAmount = 0;
					}
				}
			}
			
			/// <summary>
			/// A click on a panel that is not centred only snaps to it. The centred panel acts on
			/// its state: a tip for locked or coming soon, a download request if undownloaded,
			/// entry if downloaded, and nothing while downloading.
			/// </summary>
			public void OnClicked()
			{
				if (this == _roomListPanel.currentRoom)
				{
					switch (_state)
					{
						case State.locked:
							if (isLockLevel)
							{
								FennoDorEventComponent eventComponent = GetEventComp();
                                eventComponent.Send(GameEvents.ShowLockLevelTip.Create(_prevUnlockRoomData, _roomEntry));
							}
							else{
							FennoDorEventComponent eventComponent = GetEventComp();
                            eventComponent.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_ROOM_LOCKED")));
							}
							break;
						case State.unlocked:
						case State.decorated:
							if (!isDownloaded)
							{
								if (isUndownloaded)
								{
									FennoDorEventComponent eventComponent = GetEventComp();
									// The request callback treats Downloading or None as
									// downloading, and any other status as downloaded.
									eventComponent.Send(GameEvents.DownloadRoom.Create(_roomEntry, (ZResourceStatus status) =>
									{
										if (status == ZResourceStatus.Downloading || status == ZResourceStatus.None)
										{
											ChangeResourceState(ResourceState.downloading);
										}
										else							 
                                        {
                                            ChangeResourceState(ResourceState.downloaded);
                                        }
									}));
							    }
							}
							else
							{
								EnterRoom();
							}
							break;
						case State.comingSoon:
							{
							FennoDorEventComponent eventComponent = GetEventComp();
							eventComponent.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_NEW_ROOM_IS_COMING_SOON")));
							}
							break;
					}
				}
				else
				{
					_roomListPanel.SnapToRoom(_roomEntry, false);
				}
			}

			/// <summary>
			/// Makes this the owned current room if it differs, clears its new-room hint, and sends
			/// GameToHome. The first argument is true only when the room changed.
			/// </summary>
			private void EnterRoom()
			{
				bool enterADifferentRoom = false;

				//房间Id变化了
				if (_mainRoomChapterDialog.ownedHouses.currentHouse.currentRoom.entry.Id != _roomEntry.Id)
				{
					_mainRoomChapterDialog.ownedHouses.setCurrentRoom(_roomEntry);
					enterADifferentRoom = true;
				}

				// The GameToHome callback uses this value, read before the event was sent, not a
				// fresh one.
				bool isInMyHouse = _mainRoomChapterDialog.isInMySweetHome;

				FennoDorEventComponent eventComponent = GetEventComp();

				if (enterADifferentRoom)
				{
					eventComponent.Send(GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom.Create(_roomEntry.Id));

					eventComponent.Send(GameEvents.GameToHome.Create(true, null, () =>
					{
						if (isInMyHouse)
						{
							if (enterADifferentRoom)
							{
								Singleton<ZEventManager>.Instance.Send(GameEvents.ZGA_ShowInterstitial.Create("switch_room", null));
							}
						}
					}));
				}
				else
				{
					eventComponent.Send(GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom.Create(_roomEntry.Id));

					eventComponent.Send(GameEvents.GameToHome.Create(false, null, null));

					if (isInMyHouse)
					{
						if (enterADifferentRoom)
						{
							Singleton<ZEventManager>.Instance.Send(GameEvents.ZGA_ShowInterstitial.Create("switch_room", null));
						}
					}
				}
			}

			/// <summary>
			/// Scales only the inner root, so the list item's own RectTransform, which the list
			/// lays out and AdjustRoomPanelSize measures, keeps its size.
			/// </summary>
			public void SetScale(float scale)
			{
				_rootRectTransform.localScale = new Vector3(scale,scale,1);
			}

			/// <summary>
			/// Locked and coming-soon rooms have no light. DOComplete(true) finishes a fade still
			/// running, so the new fade starts from its final alpha.
			/// </summary>
			public void ShowLight()
			{
				CanvasGroup light = GetLight();
				if (light == null)
				{
					return;
				}
				
				light.DOComplete(true);
				light.DOFade(1, LIGHT_FADE_IN_OUT_INTERVAL);
			}

			public void HideLight()
			{
				CanvasGroup light = GetLight();
				if (light == null)
				{
					return;
				}
				
				light.DOComplete(true);
				light.DOFade(0, LIGHT_FADE_IN_OUT_INTERVAL);
			}
			
			private CanvasGroup GetLight()
			{
				if (_state == State.unlocked)
				{
					return _unlockedLight;
				}
				else if (_state == State.decorated)
				{
					return _decoratedLight;
				}

				return null;
			}

			/// <summary>
			/// Ignored for the coming-soon slot. Repeated states are skipped, so UpdateUi and the
			/// panel callback run only on real changes.
			/// </summary>
			private void ChangeResourceState(ResourceState resourceState)
			{
				if(_roomEntry != null)
				{
				    Debug.Log("ChangeState roomId:"+_roomEntry.Id + " lastState: " + Enum.GetName(typeof(ResourceState), _resourceState) + " curState:"+ Enum.GetName(typeof(ResourceState), resourceState));
                    if (_resourceState != resourceState)
                    {
                        _resourceState = resourceState;
                        UpdateUi();
                        Debug.Log("ChangeState UpdateUi");
                        if (_resourceStateChanged != null)
                        {
                            _resourceStateChanged(_roomEntry.Id);
                        }
                    }
				}
				else
				{
					Debug.Log("ChangeState _roomEntry is null");
				}
			}
        }
    }
	
	/// <summary>
	/// Fixed-slot house selector. A switch button plays open and close animations around a set of
	/// prefab children, and clicks are blocked while an animation plays. Highlights swap between
	/// normal and "_h" avatars.
	/// </summary>
	private class ZMainHouseNonListPanel : ZMainHouseBasePanel
	{
		private GameObject _houseListRoot;
		
		private ZHouseRootPanel[] _houses;
		private List<ZTableHouse.Entry> _houseEntries;
		
		private GameObject _switchButtonRoot;
		
		private ZMainRoomChapterDialog _mainRoomChapterDialog;
		
		/// <summary>
		/// Starts true, so the first OnSwitch sets it false and plays the close animation.
		/// </summary>
		private bool _showList = true;
		private bool _playingSwitchAnimation = false;
		
		private void Awake()
		{
			_switchButtonRoot = transform.Find("switchButton").gameObject;
			_switchButtonRoot.GetComponent<Button>().onClick.AddListener(() =>
			{
				OnSwitch();
			});
			
			// The house list sits under the switch button, so it moves with that button's
			// animation.
			_houseListRoot = _switchButtonRoot.transform.Find("houseListRoot").gameObject;

			_mainRoomChapterDialog = GetComponentInParent<ZMainRoomChapterDialog>();
		}

		private void Start()
		{
		}
		
		/// <summary>
		/// Expects children named houseRoot_1 to houseRoot_N, one for each of the N sorted houses.
		/// A missing child ends the loop with an exception. Each call adds another set of
		/// components to the same children.
		/// </summary>
		public override void Initialize()
		{
			_houseEntries = _mainRoomChapterDialog.ownedHouses.sortedEntries;
			int count = _houseEntries.Count;
			_houses = new ZHouseRootPanel[count];

			Transform transform = _houseListRoot.transform.Find("scrollListRoot/ScrollView/Viewport/Content");
			for (int i = 0; i < _houses.Length; i++)
			{
				_houses[i] = transform.Find(string.Format("houseRoot_{0}", (i + 1).ToString())).gameObject.AddComponent<ZHouseRootPanel>();
				_houses[i].Initialize(_houseEntries[i]);
				_houses[i].SetOnClicked(houseEntry => { OnHouseClicked(houseEntry); });
			}

			transform.Find("comingSoon").gameObject.AddComponent<ZComingSoonPanel>();
		}

		/// <summary>
		/// Compares by Id. A null entry, from the coming-soon slot, sets every avatar back to
		/// normal.
		/// </summary>
		public override void SetSelectedHouse(ZTableHouse.Entry houseEntry)
		{
			foreach (ZHouseRootPanel item in _houses)
			{
				if (houseEntry != null && item.houseEntry.Id == houseEntry.Id)
				{
					item.SetHighlightedAvatar();
				}
				else
				{
					item.SetNormalAvatar();
				}
			}
		}
		
		/// <summary>
		/// The flag is cleared only by the animation's completion callback in UpdateUi.
		/// </summary>
		private void OnSwitch()
		{
			if (_playingSwitchAnimation)
				return;

			_playingSwitchAnimation = true;
			 _showList = !_showList;
			 UpdateUi();
		}
		
		private void UpdateUi()
		{
			this.PlayObjectAnimation(_switchButtonRoot
				, _showList? 
					"UI_main_room_chapter_button_open"
				  : "UI_main_room_chapter_button_close"
				, () =>
				{
					_playingSwitchAnimation = false;
				});
		}
		
		/// <summary>
		/// Highlights the house at once. ChangeHouse with fromClick true then snaps the rooms,
		/// while the dialog holds the highlight until the snap ends.
		/// </summary>
		private void OnHouseClicked(ZTableHouse.Entry houseEntry)
		{
			if (_playingSwitchAnimation)
				return;

			SetSelectedHouse(houseEntry);
			_mainRoomChapterDialog.ChangeHouse(houseEntry, true);
		}
		
		private class ZHouseRootPanel : ZComponentBase
		{
			private Image _avatar;
			private Text _title;
			
			private Sprite _normalAvatar;
			private Sprite _highlightedAvatar;
			private ZTableHouse.Entry _houseEntry;
			
			private Action<ZTableHouse.Entry> _onClicked;
			
			private void Awake()
			{
				Button button = GetComponent<Button>();
				button.onClick.AddListener(() =>
				{
					OnClicked();
				});
				
				_avatar = transform.Find("avatar").GetComponent<Image>();
				_title = transform.Find("title").GetComponent<Text>();
			}

			public ZTableHouse.Entry houseEntry{ get { return _houseEntry; }}


			public void Initialize(ZTableHouse.Entry houseEntry)
			{
				_houseEntry = houseEntry;
				
				_normalAvatar = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_houseEntry.Avatar);
				// The highlighted sprite is expected at the avatar path followed by "_h".
				_highlightedAvatar = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_houseEntry.Avatar + "_h");

				ZLocalizeLabel.SetText(_title, houseEntry.Title);
			}
			
			public void SetOnClicked(Action<ZTableHouse.Entry> onClicked)
			{
				_onClicked = onClicked;
			}
			
			public void SetNormalAvatar()
			{
				_avatar.overrideSprite = _normalAvatar;
			}

			public void SetHighlightedAvatar()
			{
				_avatar.overrideSprite = _highlightedAvatar;
			}

			private void OnClicked()
			{
				if (_onClicked != null) _onClicked(_houseEntry);
			}
		}
	}
}
