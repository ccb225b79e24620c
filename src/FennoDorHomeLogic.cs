/*
 * Runs the home screen. It reacts to game events by loading the current room into the main dialog,
 * by switching between the player's own houses and a friend's houses fetched over the network, and
 * by opening buy or select panels for furniture groups. EnterHome is the central path: it reads
 * the room through GetRoomData, waits until that room's bundle is preloaded, then LoadEnterRoom
 * clears the dialog stack and pushes a fresh main dialog. The _isInMyHome flag and
 * _friendsOwnedHouseData together decide which houses data each lookup reads. Decoration panels
 * are created on first use under the main dialog and moved to the UI content root when it is
 * destroyed. NewRoomHint keeps a newly unlocked room's hint state in PlayerPrefs.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FennoDorHomeLogic : ZLogicBase {
	/// <summary>
	/// Sizes the select panel cache. A group with n show ids uses slot n - 1, so counts 1 to 4 each
	/// get their own cached panel.
	/// </summary>
	private const int NUMBER_OF_SELECT_SHOW_IDS = 4;

	public FennoDorHomeLogic() : base() {
	}

	private const string kMainDialog = "Main_Dialog";
	/// <summary>
	/// Replaced by LoadEnterRoom on every room load; the panel methods parent under its
	/// uiDecorationParent, so they need a room to have been loaded first.
	/// </summary>
	private ZMainDialog _mainDialog;
	private ZDecorationBuyPanel _decorationBuyPanel;
	private ZDecorationBuyPanel _decorationBuyPanelSpecial;
	/// <summary>
	/// One lazily created select panel per show-id count, reused across selections and kept alive
	/// by OnMainDialogDestroyed.
	/// </summary>
	private ZDecorationSelectPanel[] _decorationSelectPanels = new ZDecorationSelectPanel[NUMBER_OF_SELECT_SHOW_IDS];
	/// <summary>
	/// True means lookups read the player's own houses. It becomes false only in EnterFriendHome,
	/// after the friend's data passed every check, and GoBackToMySweetHome sets it back.
	/// </summary>
	private bool _isInMyHome = true;
	private ZOwnedHousesData _friendsOwnedHouseData;
	private bool m_inPhotoMode;
	/// <summary>
	/// Set by GameStart and consumed by the next LoadEnterRoom, so FirstEnterMain is sent once per
	/// GameStart.
	/// </summary>
	private bool m_IsGameStart = false;
	private NewRoomHint _newRoomHint = new NewRoomHint();

	public ZMainDialog GetMainDialog() {
		return _mainDialog;
	}

	protected override void Awake() {
		base.Awake();
		// Restores the persisted hint state, so hint queries answer with what was last saved.
		_newRoomHint.load();
	}

	protected override void registerEvents() {
		FennoDorEventComponent ec = GetEventComp();

        ec.Listen<GameEvents.LoadingFinish>((GameEvents.LoadingFinish evt) =>
        {

        });

		ec.Listen<GameEvents.GameToHome>((GameEvents.GameToHome evt) => {
			// The callback runs after the room view is built; the next room is unlocked only in
			// the player's own home, never while visiting a friend.
			EnterHome((ZRoomView roomView) => {
				// unlock next room
				if (roomView.RoomData != null && _isInMyHome) {
					roomView.RoomData.tryUnlockNextRoom();
				}
			}, evt.showFade, evt.onCovered, evt.onFinished);
		});

		ec.Listen<GameEvents.EraseStartGame>((GameEvents.EraseStartGame evt) => {
		});

		ec.Listen<GameEvents.ShowSettingDialog>((GameEvents.ShowSettingDialog evt) => {
			// The pushed dialog is cast with as and initialised straight away.
			ZMainSettingDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Settings_Dialog") as ZMainSettingDialog;
            dialog.Init();
		});

		// Picks one of three dialogs: unlimited energy, a full-energy prompt whose button sends
		// ErasePrepare for the current level, or the energy purchase details.
		ec.Listen<GameEvents.ShowEnergyDialog>((GameEvents.ShowEnergyDialog e) => {
			var data = Singleton<FennoDorRuntime>.Instance.userData.energyData;
			if (data.hasUnlimitedEnergy) {
				Singleton<ZUIManager>.Instance.PushDialog("Main_Energy_Unlimited_Dialog", null);
			} else if (data.hasFullEnergy) {
				ZCommonMessageImageDialog.Show()
                    .SetTitle("TID_CODE_ENERGY")
						.SetDesc("TID_CODE_ENERGY_FULL")
						.SetButtonText("TID_CODE_ENERGY_GO")
						.SetImage("Icon/common/icon_energy")
						.SetDoneAction(() => {
							GetEventComp().Send(GameEvents.ErasePrepare.Create(Singleton<FennoDorRuntime>.Instance.userData.GetLevel()));
						});
			} else {
				var dlgBuyEnergy = Singleton<ZUIManager>.Instance.PushDialog("Main_Energy_Details_Dailog") as ZMainEnergyDetailsDialog;
				dlgBuyEnergy.Init();
			}
		});

		ec.Listen<GameEvents.HomeSelectFurnitureGroup>((GameEvents.HomeSelectFurnitureGroup evt) => {
			Debug.LogFormat("select group: {0}", evt.view.GetData().entry.PositionParam);
			SelectFurnitureGroup(evt.view, null);
		});

		ec.Listen<GameEvents.TryBuyFurnitureGroup>((GameEvents.TryBuyFurnitureGroup evt) => {
			ZFurnitureGroupView furnitureGroupView = evt.furnitureGroupView;

			// A declined purchase only deselects the group view.
			if (!evt.confirmed) {
				furnitureGroupView.SetSelected(false);
				return;
			}

			ZTableFurnitureGroup.Entry entry = furnitureGroupView.GetData().entry;
			ZUserData.ItemType itemType = ZUserData.ItemType.COIN;
			// Maps the table price type to a currency: 0 coin, 1 gem, 3 ticket. Any other value
			// logs an error and keeps the COIN default set above.
			if(entry.PriceType == 0)
			{//coin
				itemType = ZUserData.ItemType.COIN;
			}
			else if(entry.PriceType == 1)
			{//gem
				itemType = ZUserData.ItemType.GEM;
			}
			else if (entry.PriceType == 3)
			{//ticket
				itemType = ZUserData.ItemType.TICKET;
			}
			else
			{
				Debug.LogError("Furniture group has wrong price type!");
			}
			// Protection stays on until the purchase settles: on failure it is released at once,
			// on success only when the fly animation completes.
			ec.Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(true));
			GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(itemType, entry.PriceNum, delegate (bool success) {
				if (success) {
					int itemId = FennoDorTableTools.GetItemIdOfType(itemType);
					// The fly animation's completion refreshes the view and calls
					// SelectFurnitureGroup again, which picks its panel from the group's current
					// lock, unlocked and decorated flags.
					ec.Send(GameEvents.FlyUserResourceAnim.Create(itemId, furnitureGroupView.GetIconWorldPos(), entry.PriceNum, () =>
					{
						furnitureGroupView.UpdateUI();
						SelectFurnitureGroup(furnitureGroupView, null);
						ec.Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(false));
					}, true));

					Debug.LogFormat("show decoration select dialog: {0}", furnitureGroupView.GetData().entry.PositionParam);
					// Marks the group decorated in its data right after the fly animation is
					// requested.
					furnitureGroupView.GetData().decorate();

					GetEventComp().Send(GameEvents.PlaySound.Create("ui_furniture_group_buy"));
				} else {
					ec.Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(false));
				}
			}, "furniture_group"));
		});
		ec.Listen<GameEvents.ClearCurrentRoomData>((GameEvents.ClearCurrentRoomData evt) => {
			// Resets the current room of the player's own current house, notifies listeners of the
			// data change, then reloads the home.
			Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.resetCurrentRoom();
			Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
			EnterHome();
		});

		ec.Listen<GameEvents.FinishDecorationSelect>((GameEvents.FinishDecorationSelect evt) => {
			// Room view UI updates are paused before the selection is applied. The room view is
			// refreshed afterwards only if a story has not hidden the UI elements.
			evt.furnitureGroupView.GetRoomView().PauseUpdateUI(true);
			FinishDecorationSelect(evt.confirmed, evt.furnitureGroupView, evt.selectShowId, evt.panel);
			ec.Send(GameEvents.IsUIElementsHiddenByStory.Create((bool hidden) => {
				if (!hidden) {
					evt.furnitureGroupView.UpdateRoomView();
				}
			}));
		});

		ec.Listen<GameEvents.UserDataLoaded>((GameEvents.UserDataLoaded evt) => {
			// After user data arrives: the next room is unlocked only in the player's own home. A
			// room whose bundles are not ready is replaced by the first room. The home is reloaded
			// unless the last account merge kept the local record.
			ZRoomData roomData = GetRoomData();
			if (_isInMyHome) {
				roomData.tryUnlockNextRoom();
			}
			if (!CheckRoomBundleIsReady(roomData.entry)) {
				Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.setFirstRoomAsCurrentOne();
			}
			if (Singleton<ZAccountManager>.Instance.lastTimeMergeResult != ZUserVersionMap.RecordMergeResult.UseLocal) {
				EnterHome();
			}
		});

		ec.Listen<GameEvents.EnterFriendRoom>((GameEvents.EnterFriendRoom e) => {
			EnterFriendHome(e.friendInfo);
		});

		// Query event: the answer goes back through the event's callback, together with whichever
		// houses data is active.
		ec.Listen<GameEvents.IsInMySweetHome>((GameEvents.IsInMySweetHome e) => {
			if (e.callback != null) {
				e.callback(_isInMyHome, GetOwnedHousesData());
			}
		});

		ec.Listen<GameEvents.GoBackToMySweetHome>((GameEvents.GoBackToMySweetHome e) => {
			_isInMyHome = true;
			_friendsOwnedHouseData = null;
			EnterHome();
		});

		ec.Listen<GameEvents.ZGH_UnlockANewRoom>((GameEvents.ZGH_UnlockANewRoom e) => {
			_newRoomHint.unlockANewRoom(e.roomId);
		});

		ec.Listen<GameEvents.ZGH_EnterMainRoomChapterDialog>((GameEvents.ZGH_EnterMainRoomChapterDialog e) => {
			_newRoomHint.enterRoomList();
			var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Room_Chapter_Dialog") as ZMainRoomChapterDialog;
            dialog.Init(e.roomId, e.isEnterFromEvent);
		});

		ec.Listen<GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom>((GameEvents.ZGH_TryClearNewRoomHintWhenEnterRoom e) => {
			_newRoomHint.enterRoom(e.roomId);
		});

		// Hands out the hint object itself, so callers read its live state.
		ec.Listen<GameEvents.ZGH_CheckNewRoomHint>((GameEvents.ZGH_CheckNewRoomHint e) => {
			if (e.callback != null) {
				e.callback(_newRoomHint);
			}
		});

		ec.Listen<GameEvents.ZGH_EnterPhotoMode>((GameEvents.ZGH_EnterPhotoMode e) => {
			m_inPhotoMode = true;
		});

		ec.Listen<GameEvents.ZGH_ExitPhotoMode>((GameEvents.ZGH_ExitPhotoMode e) => {
			m_inPhotoMode = false;
		});

		// Query event answered through its callback with the current photo-mode flag.
		ec.Listen<GameEvents.ZGH_IsInPhotoMode>((GameEvents.ZGH_IsInPhotoMode e) => {
			if (e.isInPhotoMode != null) {
				e.isInPhotoMode(m_inPhotoMode);
			}
		});

		ec.Listen<GameEvents.ZGH_EnterHomeAndOpenFurniturePanel>((GameEvents.ZGH_EnterHomeAndOpenFurniturePanel e) => {
			EnterHomeAndOpenFurniturePanel(e.itemId);
		});

		ec.Listen<GameEvents.ZGH_MainDialogDestroyed>((GameEvents.ZGH_MainDialogDestroyed e) => {
			OnMainDialogDestroyed();
		});

        ec.Listen<GameEvents.GameStart>((GameEvents.GameStart e) =>
        {
            m_IsGameStart = true;
        });
	}

    /// <summary>
    /// Loads the active room into a new main dialog. With showFade the room is swapped while a
    /// curtain fade covers the screen. onFinished runs after the fade completes, or right after the
    /// load when there is no fade.
    /// </summary>
    private void EnterHome(Action<ZRoomView> callBack = null, bool showFade = false, Action onCovered = null, Action onFinished = null) {
		var roomData = GetRoomData();

		// Furniture groups of the room are unlocked before any view is built, so the new view
		// shows their updated state.
		roomData.tryUnlockFurnitureGroup(true);

		GetEventComp().Send(FennoDorEventBase<GameEvents.CloseTip>.Create());

		// Clears all tweens before the dialog stack is torn down in LoadEnterRoom.
		DG.Tweening.DOTween.Clear(false);
        // Loads the room once its bundle is preloaded: at once if the check reports it done,
        // otherwise after preloading it. onEnterFinish runs after the load; hideWaiting suppresses
        // the waiting dialog.
        Action<Action, bool> enterRoom = (onEnterFinish, hideWaiting) =>
        {

            GetEventComp().Send(GameEvents.ResourceCheckRoomBundlePreloadDone.Create(roomData.id, isDone =>
            {
                if (isDone)
                {
                    LoadEnterRoom(roomData, callBack);
                    if (onEnterFinish != null)
                    {
                        onEnterFinish();
                    }
                }
                else
                {
                    if (!hideWaiting)
                    {
                        ZMainWaitingDialog.ShowWaiting();
                    }
                    GetEventComp().Send(GameEvents.ResourcePreloadRoomBundle.Create(roomData.id, ()=>
                    {
                        LoadEnterRoom(roomData, callBack);
                        if (!hideWaiting)
                        {
                            ZMainWaitingDialog.HideWaiting();
                        }
                        if (onEnterFinish != null)
                        {
                            onEnterFinish();
                        }
                    }));
                }
            }));
        };
		if (showFade) {
			// The fade calls back once the screen is covered and passes its continuation as act.
			// onCovered runs first, then the room loads without the waiting dialog because the
			// curtain already hides the screen, and act runs after the load so the fade can open
			// again.
			GetEventComp().Send(GameEvents.ScreenFade.Create(ZCommonPromptLayer.ScreenFadeType.CURTAIN_FADE, (act) =>
			{
				if (onCovered != null) {
					onCovered();
				}
                enterRoom(act, true);
				
			}, onFinished));
		} else {
			// Without a fade, onFinished is run as onEnterFinish, after the room has loaded.
			enterRoom(onFinished, false);
		}
	}

	/// <summary>
	/// Every call clears all dialogs and pushes a new main dialog. Panels parented to the previous
	/// main dialog are moved under the new one when they are next shown.
	/// </summary>
	private void LoadEnterRoom(ZRoomData roomData, Action<ZRoomView> callBack = null)
	{
        Singleton<ZUIManager>.Instance.ClearDialogs();
        Debug.Log("!!!loading: begin load main dialog");
        _mainDialog = Singleton<ZUIManager>.Instance.PushDialog(kMainDialog) as ZMainDialog;
        Debug.Log("!!!loading: end load main dialog");

        Debug.Log("!!!loading: begin load room");
        // SetRoom builds and returns the room view that callBack receives.
        var roomView = _mainDialog.SetRoom(roomData);
        Debug.Log("!!!loading: end load room");

        GetEventComp().Send(GameEvents.PopCondition.Create(ZPopDialogLogic.PopCondition.enter_home));
        GetEventComp().Send(GameEvents.ClearRoomCache.Create(roomData.id));

        // Resetting the flag here makes the next room load skip FirstEnterMain until another
        // GameStart.
        if (m_IsGameStart)
        {
            Debug.Log("!!!loading: end load room first");
            GetEventComp().Send(FennoDorEventBase<GameEvents.FirstEnterMain>.Create());
            m_IsGameStart = false;
        }
           

		if (callBack != null) {
			callBack(roomView);
		}
	}

	/// <summary>
	/// When not in the player's own home this reads _friendsOwnedHouseData, which EnterFriendHome
	/// sets before the flag turns false.
	/// </summary>
	private ZRoomData GetRoomData() {
		if (_isInMyHome) {
			return Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom;
		}
		return _friendsOwnedHouseData.currentHouse.currentRoom;
	}

	/// <summary>
	/// Fetches only the "_ownedHouses" field of the friend's brief, keyed by Facebook id. The
	/// waiting dialog is hidden as soon as the reply arrives. A failed call, a missing id or a
	/// missing field ends silently and leaves the player at home.
	/// </summary>
	private void EnterFriendHome(ZSocial.FriendInfo friendInfo) {
		if (friendInfo == null) {
			return;
		}
		List<string> playerIds = new List<string>() { friendInfo.id };
		List<string> selectKeys = new List<string>() { "_ownedHouses" };
		ZMainWaitingDialog.ShowWaiting();
		Singleton<FennoDorNetwork>.Instance.GetUserBriefs(IdType.FACEBOOKID, playerIds, selectKeys,
			(success, resp) => {
				ZMainWaitingDialog.HideWaiting();
				if (!success) {
					return;
				}

				if (!resp.ContainsKey(friendInfo.id)) {
					return;
				}

				JSONObject jsonData = resp[friendInfo.id].Data;
				if (!jsonData.HasField("_ownedHouses")) {
					return;
				}
				JSONObject housesData = jsonData.GetField("_ownedHouses");
				// The friend's houses are parsed into a separate data object, so the player's own
				// houses are not touched.
				ZOwnedHousesData ownedHouseData = new ZOwnedHousesData(null);
				ownedHouseData.FromJson(housesData);

				ZTableRoom.Entry roomEntry = null;
				// Uses the parsed newest room when it matches the id in the friend info; otherwise
				// looks that id up in the room table.
				if (friendInfo.newestRoomId == ownedHouseData.newestRoom.id) {
					roomEntry = ownedHouseData.newestRoom.entry;
				} else {
					roomEntry = ZTableManager.Instance.GetRoomByID(friendInfo.newestRoomId);
					ZRoomData roomData;
					ownedHouseData.isRoomUnlocked(roomEntry, out roomData);
					// When the friend has that room unlocked and its beauty differs from the
					// cached value, the cached friend info is updated and broadcast.
					if (roomData != null && roomData.beautyValue != friendInfo.newestRoomBeautyValue) {
						friendInfo.newestRoomBeautyValue = roomData.beautyValue;
						GetEventComp().Send(GameEvents.ZGS_UpdateSerializedFriends.Create(friendInfo));
					}
				}

				bool roomResourcesLoaded = false;
				// The callback writes the local flag, which is read right after Send returns.
				GetEventComp().Send(GameEvents.CheckRoomIsLoad.Create(roomEntry.Id,
					(loaded) => {
						roomResourcesLoaded = loaded;
					}));

				if (!roomResourcesLoaded) {
					Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_RESOURCE_NOT_FINISH")));
					return;
				}

				// State switches only after every check passed, so any early return leaves the
				// player in their own home.
				_isInMyHome = false;
				_friendsOwnedHouseData = ownedHouseData;
				_friendsOwnedHouseData.setCurrentRoom(roomEntry);

				EnterHome();
			});
	}

	/// <summary>
	/// Locked groups are ignored. Unlocked, not yet bought groups open a buy panel, with a separate
	/// prefab for special price types. Decorated groups open the select panel; firstSet is true
	/// while no show id has been chosen yet. An optional furniture entry is preselected in that
	/// panel.
	/// </summary>
	private void SelectFurnitureGroup(ZFurnitureGroupView furnitureGroupView, ZTableFurniture.Entry furnitureEntry) {
		ZFurnitureGroupData groupData = furnitureGroupView.GetData();
		if (groupData.locked) {
			return;
		}

		if (groupData.unlocked) {
			if (FennoDorTableTools.IsSpecialPriceType(groupData.entry)) {
				SelectUnlockedFurnitureGroupSpecial(furnitureGroupView);
			} else {
				SelectUnlockedFurnitureGroup(furnitureGroupView);
			}
		} else if (groupData.decorated) {
			bool firstSet = furnitureGroupView.GetData().selectShowIdInvalid;
			GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(true));
			ZDecorationSelectPanel panel = SelectDecoratedFurnitureGroup(furnitureGroupView, firstSet);

			if (panel != null && furnitureEntry != null)
			{
				panel.selectFurniture(furnitureEntry);
			}
		}
	}

	private void SelectUnlockedFurnitureGroup(ZFurnitureGroupView furnitureGroupView) {
		//create the panel if it dosen't exist yet.
		if (_decorationBuyPanel == null) {
			GameObject go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Dialogs/Main_Decoration_Buy_Dialog", true);
			go.transform.SetParent(_mainDialog.uiDecorationParent.transform, false);
		    _decorationBuyPanel = go.GetComponent<ZDecorationBuyPanel>();
		}

		if (_decorationBuyPanel != null) {
			// A new main dialog is pushed on every room load, so a cached panel may still hang
			// under the previous one or under the content root.
			if (_decorationBuyPanel.transform.parent != _mainDialog.uiDecorationParent.transform) {
				_decorationBuyPanel.transform.SetParent(_mainDialog.uiDecorationParent.transform);
			}
			_decorationBuyPanel.gameObject.SetActive(true);
			_decorationBuyPanel.initialize(furnitureGroupView);
			_decorationBuyPanel.PlayShowAnimation();
		}
	}

	/// <summary>
	/// Same flow as SelectUnlockedFurnitureGroup, using its own cached panel and the special buy
	/// prefab.
	/// </summary>
	private void SelectUnlockedFurnitureGroupSpecial(ZFurnitureGroupView furnitureGroupView)
	{
		//create the panel if it dosen't exist yet.
		if (_decorationBuyPanelSpecial == null)
		{
			GameObject go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Dialogs/Main_Decoration_Buy_Special_Dialog", true);
			go.transform.SetParent(_mainDialog.uiDecorationParent.transform, false);
			_decorationBuyPanelSpecial = go.GetComponent<ZDecorationBuyPanel>();
		}

		if (_decorationBuyPanelSpecial != null)
		{
			if (_decorationBuyPanelSpecial.transform.parent != _mainDialog.uiDecorationParent.transform)
			{
				_decorationBuyPanelSpecial.transform.SetParent(_mainDialog.uiDecorationParent.transform);
			}
			_decorationBuyPanelSpecial.gameObject.SetActive(true);
			_decorationBuyPanelSpecial.initialize(furnitureGroupView);
			_decorationBuyPanelSpecial.PlayShowAnimation();
		}
	}

	/// <summary>
	/// The prefab and the cache slot depend on how many show ids the group offers. For example, 3
	/// ids load "Main_Decoration_Select_Dialog_3" and cache it at index 2.
	/// MainDecorationSelectOpened is sent half a second later.
	/// </summary>
	private ZDecorationSelectPanel SelectDecoratedFurnitureGroup(ZFurnitureGroupView furnitureGroupView, bool firstSet) {
		var groupData = furnitureGroupView.GetData();
		var numberOfShowIds = groupData.availableSelectShowIds.Count;
		var panel = SelectDecoratedFurnitureGroup(furnitureGroupView, string.Format("Dialogs/Main_Decoration_Select_Dialog_{0}", numberOfShowIds), firstSet, ref _decorationSelectPanels[numberOfShowIds - 1]);

		this.Delay(0.5f, () => {
			GetEventComp().Send(FennoDorEventBase<GameEvents.MainDecorationSelectOpened>.Create());
		});

		return panel;
	}

	/// <summary>
	/// The panel is passed by ref, so a newly created one is stored straight into the caller's
	/// cache slot.
	/// </summary>
	private ZDecorationSelectPanel SelectDecoratedFurnitureGroup(ZFurnitureGroupView furnitureGroupView, string prefabPath, bool firstSet, ref ZDecorationSelectPanel panel) {
		//create the panel if it dosen't exist yet.
		if (panel == null)
		{
			GameObject go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(prefabPath, true);
			go.transform.SetParent(_mainDialog.uiDecorationParent.transform, false);
		    panel = go.GetComponent<ZDecorationSelectPanel>();
		}

		if (panel != null) {
			if (panel.transform.parent != _mainDialog.uiDecorationParent.transform) {
				panel.transform.SetParent(_mainDialog.uiDecorationParent.transform);
			}
			panel.gameObject.SetActive(true);
			panel.initialize(furnitureGroupView, firstSet);
			panel.PlayShowAnimation();
		}
		return panel;
	}

	/// <summary>
	/// Applies or cancels the select panel's choice; selectShowId is 1-based.
	/// </summary>
	private void FinishDecorationSelect(bool confirmed, ZFurnitureGroupView furnitureGroupView, int selectShowId, GameObject panel) {
		// Panels deriving from ZDecorationPanelBase are hidden only through their hide animation,
		// and active == true leaves them unchanged. Other objects are toggled with SetActive.
		// Hiding also deselects the group view.
		Action<bool> setPanelActive = (active) => {
			var decorationPanel = panel.GetComponent<ZDecorationPanelBase>();
			if (decorationPanel != null) {
				if (!active) {
					decorationPanel.PlayHideAnimation(null);
				}
			} else {
				panel.SetActive(active);
			}

			if (!active) {
				furnitureGroupView.SetSelected(false);
			}
		};

		if (confirmed) {
			var furnitureGroupData = furnitureGroupView.GetData();
			// Choosing the current option again only releases protection and plays the appear
			// effect.
			Action tryChangeFurnitureGroup = () => {
				if (furnitureGroupView.GetData().selectShowId == selectShowId) {
					GetEventComp().Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(false));
					GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(false));
					furnitureGroupView.PlayAppearFx(ZFurnitureGroupView.EffectType.FULL);
				} else {
					// The old entry must be read before decorateWith replaces the selected show
					// id.
					ZTableFurniture.Entry oldEntry = furnitureGroupData.getDecoratedFurnitureEntry(furnitureGroupData.selectShowId);
					ZTableFurniture.Entry newEntry = furnitureGroupData.getDecoratedFurnitureEntry(selectShowId);
					if (furnitureGroupData.selectShowIdInvalid) {
						GetEventComp().Send(GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup.Create(newEntry));
					}
                    // Beauty is awarded only when the group had no valid selection or the option
                    // was not owned yet, and only when the delta is positive. Protection is then
                    // kept for 1.5 s while the reward animation plays.
                    bool firstChanged = furnitureGroupData.selectShowIdInvalid || !furnitureGroupData.hasOwnedSelectShowId(selectShowId);
                    furnitureGroupData.decorateWith(selectShowId);
					furnitureGroupView.UpdateDecoratedFurniture(null, ZFurnitureGroupView.EffectType.FULL);
					int beautyValueDelta = furnitureGroupData.beautyValueDelta;
					if (beautyValueDelta > 0 && firstChanged != false) {
						GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.BEAUTY, beautyValueDelta, "select", furnitureGroupView.GetIconWorldPos()));
						this.Delay(1.5f, () => {
							GetEventComp().Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(false));
							GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(false));
						});
					} else {
						GetEventComp().Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(false));
						GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(false));
					}
					GetEventComp().Send(GameEvents.ZGH_ChangeFurniture.Create(oldEntry, newEntry, furnitureGroupData.roomData.beautyValue));
				}
			};

			ZUserData.ItemType itemType = ZUserData.ItemType.COIN;
            ZTableFurnitureGroup.Entry entry = furnitureGroupData.entry;
            GetEventComp().Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(true));
			// An owned option is applied without cost.
			if (furnitureGroupData.hasOwnedSelectShowId(selectShowId)) {
				setPanelActive(false);
				tryChangeFurnitureGroup();
			} else {
				// Price data is indexed from zero. For example, selectShowId 2 reads index 1. Type
				// 1 is gem, 3 is ticket, and anything else stays coin.
				if (entry.GetShowPriceTypeByIndex(selectShowId - 1) == 1)
				{
					itemType = ZUserData.ItemType.GEM;
				}
				else if (entry.GetShowPriceTypeByIndex(selectShowId - 1) == 3)
				{
					itemType = ZUserData.ItemType.TICKET;
				}
				int price = entry.GetShowPriceNumByIndex(selectShowId - 1);
				GetEventComp().Send(GameEvents.UserCheckAndCostItem.Create(itemType, price, delegate (bool success)
						{
                            if (success)
                            {
                                int itemId = FennoDorTableTools.GetItemIdOfType(itemType);
                                GetEventComp().Send(GameEvents.FlyUserResourceAnim.Create(itemId, furnitureGroupView.GetIconWorldPos(), price, () =>
                                {
                                    setPanelActive(false);
                                    tryChangeFurnitureGroup();
                                }, true));
                            }
                            else
                            {
                                // On failed payment the panel is kept and protection released, so
                                // the player can pick again.
                                setPanelActive(true);
                                GetEventComp().Send(GameEvents.ZGH_ProtectMainDialogFromInterrupting.Create(false));
                            }
						}, "furniture"));
			}

		} else {
			// Cancelling sends a zero beauty change and, if the view was previewing another
			// option, restores the group's saved decoration.
			GetEventComp().Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create(0));
			GetEventComp().Send(GameEvents.AdjustMainDialogUiAccordingToDecorationSelectPanelVisibility.Create(false));
			setPanelActive(false);
			if (furnitureGroupView.GetData().selectShowId != selectShowId) {
				furnitureGroupView.UpdateDecoratedFurniture();
			}
		}
	}

	/// <summary>
	/// Resolves item id to furniture, then group, then room; any missing link returns without
	/// action. The room is set as current on whichever houses data is active. The group is selected
	/// through a zero-second Delay after the room view exists.
	/// </summary>
	private void EnterHomeAndOpenFurniturePanel(int itemId) {
		// find furniture
		ZTableFurniture.Entry furnitureEntry = FennoDorTableTools.GetFurnitureEntryFromItemId(itemId);
		if (furnitureEntry == null) {
			return;
		}

		// find furniture group
		ZTableFurnitureGroup.Entry furnitureGroupEntry = FennoDorTableTools.FindGroupForFurniture(furnitureEntry.Id);
		if (furnitureGroupEntry == null) {
			return;
		}

		// find room
		ZTableRoom.Entry roomEntry = ZTableManager.Instance.GetRoomByID(furnitureGroupEntry.RoomId);
		if (roomEntry == null) {
			return;
		}

		// enter home
		ZOwnedHousesData ownedHousesData = GetOwnedHousesData();
		ownedHousesData.setCurrentRoom(roomEntry);
		EnterHome((roomView) => {
			var furnitureGroupView = roomView.GetGroupView(furnitureGroupEntry.PositionParam);
			this.Delay(0f, () => {
				SelectFurnitureGroup(furnitureGroupView, furnitureEntry);
			});
		});
	}

	private ZOwnedHousesData GetOwnedHousesData() {
		return _isInMyHome ? Singleton<FennoDorRuntime>.Instance.userData.ownedHouses : _friendsOwnedHouseData;
	}

	/// <summary>
	/// Moves every cached panel to the UI content root and hides it, so destroying the main dialog
	/// does not destroy its child panels. Returns at once when the UI manager is already gone.
	/// </summary>
	private void OnMainDialogDestroyed() {
		if (Singleton<ZUIManager>.Instance == null) {
			return;
		}

		var contentTrans = Singleton<ZUIManager>.Instance.contentTrans;

		if (_decorationBuyPanel != null) {
			_decorationBuyPanel.transform.SetParent(contentTrans);
			_decorationBuyPanel.gameObject.SetActive(false);
		}

		if (_decorationBuyPanelSpecial != null) {
			_decorationBuyPanelSpecial.transform.SetParent(contentTrans);
			_decorationBuyPanelSpecial.gameObject.SetActive(false);
		}

		foreach (var decorationSelectPanel in _decorationSelectPanels) {
			if (decorationSelectPanel != null) {
				decorationSelectPanel.transform.SetParent(contentTrans);
				decorationSelectPanel.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Checks two bundles: the room dialog prefab at "&lt;BgRes&gt;/RoomDialog" and the room's
	/// house texture bundle. A status of None or Downloading for either makes the room not ready.
	/// </summary>
	public bool CheckRoomBundleIsReady(ZTableRoom.Entry entry)
    {
        bool isBundleReady = true;
        {    // check Room prefab resource
            string houseBundleName = entry.BgRes + "/RoomDialog";
            ZResourceStatus statusHouse = ZResourceStatus.None;
            string houseTextureBundleName = Singleton<ZResourceManager>.Instance.GetRoomHouseABName(entry);

            if (!string.IsNullOrEmpty(houseTextureBundleName))
            {
                statusHouse = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(new ZAssetBundleName(houseTextureBundleName));
            }
            ZResourceStatus statusH = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(houseBundleName);
            if ((statusH == ZResourceStatus.None) || (statusH == ZResourceStatus.Downloading) || (statusHouse == ZResourceStatus.None) || (statusHouse == ZResourceStatus.Downloading))
            {
                isBundleReady = false;
            }
            
        }
        return isBundleReady;
    }
	/// <summary>
	/// A small state machine for a new-room hint. unlockANewRoom gives justUnlocked (hint in the
	/// main dialog), enterRoomList gives enteredRoomList (hint in the room list), and enterRoom
	/// with the matching id clears it. Each change is broadcast and saved.
	/// </summary>
	public class NewRoomHint {
		private const string KEY_LOCAL_STORAGE = "zlgh.ls.new.room.id";
		private const string KEY_ROOM_ID = "roomId";
		private const string KEY_STATE = "state";
		private const int INVALID_ROOM_ID = -1;

		public enum State {
			none, 
			justUnlocked,
            enteredRoomList
		}

		private State m_state;
		private int m_roomId = INVALID_ROOM_ID;

		public bool shouldShowHintInMainDialog() {
			return m_roomId != INVALID_ROOM_ID && m_state == State.justUnlocked;
		}

		public bool shouldShowHintInRoomListDialog() {
			return m_roomId != INVALID_ROOM_ID && m_state == State.enteredRoomList; // make hint disappear after entering room
		}

		/// <summary>
		/// Returns the room id in both hint states, and INVALID_ROOM_ID only when the state is
		/// none.
		/// </summary>
		public int getNewRoomIdInRoomListDialog() {
			if (m_state == State.none) {
				return INVALID_ROOM_ID;
			}
			return m_roomId;
		}

		public void unlockANewRoom(int roomId) {
			m_roomId = roomId;
			m_state = State.justUnlocked;

			Singleton<ZEventManager>.Instance.Send(GameEvents.ZGH_NewRoomHintChanged.Create(this));

			save();
		}

		/// <summary>
		/// Ignored when no room is pending, so the state cannot advance without a room id.
		/// </summary>
		public void enterRoomList() {
			if (m_roomId == INVALID_ROOM_ID) {
				return;
			}

			m_state = State.enteredRoomList;

			Singleton<ZEventManager>.Instance.Send(GameEvents.ZGH_NewRoomHintChanged.Create(this));

			save();
		}

		/// <summary>
		/// Only entering the hinted room clears it; other rooms leave the hint unchanged.
		/// </summary>
		public void enterRoom(int roomId) {
			if (m_roomId != roomId) {
				return;
			}
			
			m_roomId = INVALID_ROOM_ID;
			m_state = State.none;

			Singleton<ZEventManager>.Instance.Send(GameEvents.ZGH_NewRoomHintChanged.Create(this));

			save();
		}

		/// <summary>
		/// The state is stored by its enum name and parsed back with Enum.Parse, so renaming a
		/// State member makes older saves throw here.
		/// </summary>
		public void load() {
			if (!PlayerPrefs.HasKey(KEY_LOCAL_STORAGE)) {
				return;
			}
			string m_data = PlayerPrefs.GetString(KEY_LOCAL_STORAGE);
			var json = JSONObject.Create(m_data);
			json.GetField(ref m_roomId, KEY_ROOM_ID);
			string m_state_str = null;
			json.GetField(ref m_state_str, KEY_STATE);
			m_state = (State)Enum.Parse(typeof(State), m_state_str);
		}

		/// <summary>
		/// Writes a JSON object holding the room id and the state name under one PlayerPrefs key.
		/// </summary>
		private void save() {
			var json = JSONObject.Create(JSONObject.Type.OBJECT);
			json.SetField(KEY_ROOM_ID, m_roomId);
			json.SetField(KEY_STATE, m_state.ToString());
			PlayerPrefs.SetString(KEY_LOCAL_STORAGE, json.ToString());
		}
	}
}
