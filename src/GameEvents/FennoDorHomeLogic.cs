/*
 * Declares event payload types for the home and room flow, plus a room view component that drives
 * the furniture group views found under its own transform. LoadRoomView builds the room from a
 * prefab and calls SetData, which binds each group's data by turning the group id into its table
 * entry and matching that entry's PositionParam to a child object's name. Start subscribes to bus
 * events that hide or refresh group UIs, refresh one group, or start the room-completed sequence.
 * That sequence sets isPlayingRoomFinish, which blocks selection until the photo dialog is shown;
 * the dialog's later close then leaves view mode.
 */
using System.Linq;
using GameEvents;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

namespace GameEvents
{
	public class ZGH_CheckNewRoomHint : FennoDorEventBase<ZGH_CheckNewRoomHint>
	{
		/// <summary>
		/// Reply-style event: the handler passes its answer back through this callback instead of
		/// through a return value.
		/// </summary>
		public Action<FennoDorHomeLogic.NewRoomHint> callback;

		public static ZGH_CheckNewRoomHint Create(Action<FennoDorHomeLogic.NewRoomHint> callback)
		{
			var e = FennoDorEventBase<ZGH_CheckNewRoomHint>.Create();
			e.callback = callback;
			return e;
		}
	}

	public class ZGH_TryClearNewRoomHintWhenEnterRoom : FennoDorEventBase<ZGH_TryClearNewRoomHintWhenEnterRoom>
	{
		public int roomId;

		public static ZGH_TryClearNewRoomHintWhenEnterRoom Create(int roomId)
		{
			var e = FennoDorEventBase<ZGH_TryClearNewRoomHintWhenEnterRoom>.Create();
			e.roomId = roomId;
			return e;
		}
	}

	public class ZGH_FirstFurnitureSetInFurnitureGroup : FennoDorEventBase<ZGH_FirstFurnitureSetInFurnitureGroup>
	{
		public ZTableFurniture.Entry furnitureEntry;

		public static ZGH_FirstFurnitureSetInFurnitureGroup Create(ZTableFurniture.Entry furnitureEntry)
		{
			var e = FennoDorEventBase<ZGH_FirstFurnitureSetInFurnitureGroup>.Create();
			e.furnitureEntry = furnitureEntry;
			return e;
		}
	}

	public class ZGH_AllMainDialogUiElementAnimationCompleted : FennoDorEventBase<ZGH_AllMainDialogUiElementAnimationCompleted>
	{
		public bool isVisible;

		public static ZGH_AllMainDialogUiElementAnimationCompleted Create(bool isVisible)
		{
			var e = FennoDorEventBase<ZGH_AllMainDialogUiElementAnimationCompleted>.Create();
			e.isVisible = isVisible;
			return e;
		}
	}

	public class ZGH_EnterPhotoMode : FennoDorEventBase<ZGH_EnterPhotoMode>
	{
	}

	public class ZGH_ExitPhotoMode : FennoDorEventBase<ZGH_ExitPhotoMode>
	{
	}

	public class ZGH_IsInPhotoMode : FennoDorEventBase<ZGH_IsInPhotoMode>
	{
		public Action<bool> isInPhotoMode;

		public static ZGH_IsInPhotoMode Create(Action<bool> isInPhotoMode)
		{
			var e = FennoDorEventBase<ZGH_IsInPhotoMode>.Create();
			e.isInPhotoMode = isInPhotoMode;
			return e;
		}
	}

	public class ZGH_ProtectMainDialogFromInterrupting : FennoDorEventBase<ZGH_ProtectMainDialogFromInterrupting>
	{
		public bool protecting;

		public static ZGH_ProtectMainDialogFromInterrupting Create(bool protecting)
		{
			var e = FennoDorEventBase<ZGH_ProtectMainDialogFromInterrupting>.Create();
			e.protecting = protecting;
			return e;
		}
	}

	public class ZGH_EnterHomeAndOpenFurniturePanel : FennoDorEventBase<ZGH_EnterHomeAndOpenFurniturePanel>
	{
		public int itemId;

		public static ZGH_EnterHomeAndOpenFurniturePanel Create(int itemId)
		{
			var e = FennoDorEventBase<ZGH_EnterHomeAndOpenFurniturePanel>.Create();
			e.itemId = itemId;
			return e;
		}
	}

	public class ZGH_MainDialogDestroyed : FennoDorEventBase<ZGH_MainDialogDestroyed>
	{
	}

	public class RoomDecoratedMark : FennoDorEventBase<RoomDecoratedMark>
	{
		public ZRoomData data;

		public static RoomDecoratedMark Create(ZRoomData data)
		{
			var e = FennoDorEventBase<RoomDecoratedMark>.Create();
			e.data = data;
			return e;
		}
	}

	public class RoomDecoratedDebug : FennoDorEventBase<RoomDecoratedDebug>
	{
	}
}

public class ZRoomView : ZComponentBase
{
	public const string PREFAB_NAME = "RoomDialog";

	public AnimationClip iconShowAnim;
	public GameObject iconRedPoint;

	private ZRoomData m_data;
	private List<ZFurnitureGroupView> _groups = new List<ZFurnitureGroupView>();

	private bool isPlayingRoomFinish = false;
	private bool isWaitingPhotoClose = false;

	private void Awake()
	{
		// Fills _groups once; GetGroupView only searches this list, so SetData and every group
		// lookup rely on Awake having run first.
		GameUtils.FindChildTypeRecursive<ZFurnitureGroupView>(transform, _groups);
		for (int i = 0; i < _groups.Count; ++i)
		{
			_groups[i].Init(this);
		}

		if (iconRedPoint != null)
		{
			iconRedPoint.SetActive(false);
		}
	}

	void Start()
	{
		FennoDorEventComponent ec = GetEventComp();

		// If a story is already running when the room starts, the group UIs are hidden at once.
		ec.Send(HasStoryRunning.Create((isStoryRuning) =>
		{
			if (isStoryRuning)
			{
				HideAllUIs();
			}
		}));
		
		// Hide uis.
		ec.Listen<HideAllRoomUis>((e) =>
		{
			HideAllUIs();
		});
		ec.Listen<UpdateAllRoomUis>((e) =>
		{
			UpdateAllUIs();
		});

		ec.Listen<ObtainFurnitureGroup>((e) =>
		{
			UpdateFurnitureGroup(e.furnitureGroupId);
		});

		ec.Listen<RoomDecoratedMark>((e) =>
		{
			// Only completion of this room counts; before SetData, m_data is null and the event is
			// ignored.
			if (m_data == null || e.data.id != m_data.id)
			{
                return;
			}

            PlayRoomAllFinish();
        });

		// Starts the completion sequence with no room check.
		ec.Listen<RoomDecoratedDebug>((e) =>
		{
			PlayRoomAllFinish();
		});

		ec.Listen<ZGTP_CloseRoomPhotoDialog>(e =>
		{
			// Reacts only when the completion sequence opened the photo dialog; clearing the flag
			// stops later closes from leaving view mode a second time.
			if (isWaitingPhotoClose)
			{
				GetEventComp().Send(FennoDorEventBase<HomeExitViewMode>.Create());
				GetEventComp().Send(UserPauseNewRoomNotify.Create(false));
				isWaitingPhotoClose = false;
			}
		});

		ec.Listen<ResourceBundleDownloadDone>(e =>
		{
			foreach (var it in _groups)
			{
				it.OnResourceDownloadDone(e.bundleName);
			}
		});
	}

	/// <summary>
	/// Linear search by GameObject name, so the first child with that name wins; logs and returns
	/// null when none matches.
	/// </summary>
	public ZFurnitureGroupView GetGroupView(string name)
	{
		for (int i = 0; i < _groups.Count; ++i)
		{
			if (_groups[i].gameObject.name == name)
			{
				return _groups[i];
			}
		}

		Debug.LogFormat("can NOT find the furniture group ({0}).", name);
		return null;
	}

	public void SetData(ZRoomData data)
	{
		m_data = data;
		InitializeFurnitureGroups();
	}

	private void InitializeFurnitureGroups()
	{
		// Groups whose table entry or child view can't be found are skipped silently, apart from
		// the logs.
		foreach (var it in m_data.furnitureGroups)
		{
			ZFurnitureGroupView groupView = GetFurnitureGroupView(it.id);
			if (groupView != null)
			{
				groupView.SetData(it);
			}
		}

		// Is in my sweet home?
		Singleton<ZEventManager>.Instance.Send(IsInMySweetHome.Create((bool isInMyHome, ZOwnedHousesData data) =>
		{
			// Hide uis.
			if (!isInMyHome)
			{
				HideAllUIs();
			}
		}));
	}

	public static ZRoomView LoadRoomView(ZRoomData roomData)
	{
		// The prefab path is the room's background folder plus the fixed name, e.g. BgRes
		// "rooms/a" gives "rooms/a/RoomDialog".
		var prefab = roomData.entry.BgRes + "/" + PREFAB_NAME;

		GameObject go1 = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(prefab, true);
		// Returns null when the prefab fails to load, so callers must check the result.
		if (go1 == null)
		{
			return null;
		}

		ZRoomView view = go1.GetOrAddComponent<ZRoomView>();
		view.SetData(roomData);

		return view;
	}

	public void SelectFurniture(ZFurnitureGroupView groupView)
	{
		// Selection is ignored while the completion sequence plays.
		if (isPlayingRoomFinish)
		{
			return;
		}

		foreach (var it in _groups)
		{
			// Only the given group ends up selected; passing null deselects every group.
			it.SetSelected(it == groupView);
		}

		GetEventComp().Send(HomeSelectFurnitureGroup.Create(groupView));
	}

	public ZRoomData RoomData
	{
		get { return m_data; }
	}

	public void UpdateFurnitureGroups(ZFurnitureGroupView excluding)
	{
		foreach (var it in m_data.furnitureGroups)
		{
			// The excluded group is matched by data id; a null excluding refreshes every group.
			if (excluding != null && it.id == excluding.GetData().id)
			{
				continue;
			}

			UpdateFurnitureGroup(it.id);
		}
	}

	public void UpdateFurnitureGroup(int furnitureGroupId)
	{
		var groupView = GetFurnitureGroupView(furnitureGroupId);

		if (groupView != null)
		{
			groupView.UpdateUI();
		}
	}

	public void PauseUpdateUI(bool pause)
	{
		for(int i = 0; i < _groups.Count; ++i)
		{
			var group = _groups[i];
			// Only groups whose flag differs are written.
			if (group.pauseUpdateUI == pause)
			{
				continue;
			}

			group.pauseUpdateUI = pause;
		}
	}

	private ZFurnitureGroupView GetFurnitureGroupView(int furnitureGroupId)
	{
		// Two-step lookup: group id to table entry, then the entry's PositionParam is used as the
		// child object name.
		var furnitureGroup = ZTableManager.Instance.GetFurnitureGroupByID(furnitureGroupId);
		if (furnitureGroup == null)
		{
			Debug.LogFormat("can NOT find the furniture group entry (id: {0}).", furnitureGroupId);
			return null;
		}

		return GetGroupView(furnitureGroup.PositionParam);
	}

	private void RoomAllFinishEffect(Action callback)
	{
		GetEventComp().Send(HideAllRoomUis.Create());

		var furnitureGroups = m_data.furnitureGroups.ToArray();
		// Sorts a copy of the groups by ascending table Order, so the reveal follows table order,
		// not list order.
		Array.Sort(furnitureGroups, (a, b) => a.entry.Order - b.entry.Order);

		{
			float t = 0;
			int lastIdx = 0;

			var sequence = DOTween.Sequence();
			// Tweens t from 0 to 1 over 6 seconds; the setter reveals groups as t grows.
			sequence.Append(DOTween.To(() =>
			    {
				    return t;
			    },
			    param =>
			    {
				    t = param;
				    // The count of groups to reveal so far. With 4 groups, t = 0.3 gives
				    // round(1.2) = 1 and reveals index 0; t = 0.5 gives 2 and reveals index 1.
				    // Because lastIdx only moves forward, each group is revealed once, and t = 1
				    // reveals them all.
				    var befroeLastIdx = Mathf.RoundToInt(t * furnitureGroups.Length);
				    if (befroeLastIdx > lastIdx)
				    {
					    for (var i = lastIdx; i < befroeLastIdx; i++)
					    {
						    var groupView = GetGroupView(furnitureGroups[i].entry.PositionParam);
						    if (groupView != null)
						    {
							    groupView.UpdateDecoratedFurniture(null, ZFurnitureGroupView.EffectType.NO_SOUND);
						    }
					    }

					    lastIdx = befroeLastIdx;
				    }
			    },
			    1, 6).SetEase(Ease.InSine, 0.5f));

			// Holds for half a second after the last reveal before handing control back.
			sequence.AppendInterval(0.5f);
			sequence.AppendCallback(() =>
			{
				callback();
			});
		}
	}

	private void RoomAllFinishDone()
	{
		var ec = GetEventComp();
		ec.Send(PlaySound.Create("ui_room_show", callback: null));
		var dialog  = Singleton<ZUIManager>.Instance.PushDialog("Main_Room_Completed_Dialog")
			as ZMainAllUnlockingDialog;
		// Once the done animation ends, the photo dialog opens, and selection is re-enabled only
		// at this point.
		dialog.PlayAnimDone(() =>
		{
			ec.Send(FennoDorEventBase<ZGTP_ShowMainRoomPhotoDialog>.Create());
			isWaitingPhotoClose = true;
			isPlayingRoomFinish = false;
		});
	}

    private void PlayRoomAllFinish()
    {
		// Blocks selection and pauses new-room notifications for the whole sequence.
		isPlayingRoomFinish = true;
		FennoDorEventComponent ec = GetEventComp();
		ec.Send(UserPauseNewRoomNotify.Create(true));
		// Order after a 2-second delay: enter view mode, play the unlock effect, then a white
		// fade. During the fade, groups are reset and hidden; after it, the staged reveal runs,
		// then the done dialog.
		this.Delay(2.0f, () =>
		{
			ec.Send(FennoDorEventBase<HomeEnterViewMode>.Create());

			var dialog  = Singleton<ZUIManager>.Instance.PushDialog("Main_Room_Completed_Dialog")
		        as ZMainAllUnlockingDialog;
			
		    ec.Send(PlaySound.Create("ui_room_complete", callback: null));
			dialog.PlayAllUnlockEffect(() =>
			{
				// Switch to default UI.
                ec.Send(ScreenFade.Create(ZCommonPromptLayer.ScreenFadeType.WHITE_FADE, callback =>
                {
					foreach(var it in _groups)
                    {
						it.SetToDefaultFurniture();
						it.HideAllUIs();
                    }
                    // The fade continues only when this is called, so the groups are reset to
                    // default furniture before the screen clears.
                    callback();
	            }, () =>
                {
					RoomAllFinishEffect(()=>
	                {
						RoomAllFinishDone();
	                });
				}));
			});
		});
    }

	public void HideAllUIs()
	{
		foreach (var it in _groups)
		{
			it.HideAllUIs();
		}
	}

	public void UpdateAllUIs()
	{
		// Clears the pause flag on every group before refreshing each one.
		PauseUpdateUI(false);
		foreach (var it in _groups)
		{
			it.UpdateUI();
		}
	}
}
