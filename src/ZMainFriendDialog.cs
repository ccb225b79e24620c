/*
 * Shows one of two layouts, chosen once in init: a scrollable ranked list of the player and their
 * friends, or a single card for the player when there are no friends. A ModeHelper subclass stands
 * for the chosen layout, so button handlers and user info events go through it without checking
 * the mode. FriendsComp owns one ItemData per row, and each Item row draws one entry. Row check
 * toggles go back through onItemCheckChanged to keep the dialog's check-all mark in step. Update
 * calls into m_modeHelper every frame, so init must have been called by then.
 */
using System;
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZMainFriendDialog : FennoDorDialogBase
{
	public GameObject uiFriendsRoot = null;
	public GameObject uiNonFriendsRoot = null;
	public GameObject uiCheckGo = null;
	
	private List<ZSocial.FriendInfo> m_friendsInfo = null;
	private ZSocial.UserInfo m_userInfo = null;
	private FriendsComp m_friendsComp = null;
	private NonFriendsComp m_nonFriendsComp = null;
	private ModeHelper m_modeHelper = null;
	/// <summary>
	/// True while the check-all mark is shown. onCheckAll toggles it, and onItemCheckChanged
	/// recomputes it.
	/// </summary>
	private bool m_checkAll = false;
	/// <summary>
	/// Set by OnAppearFinished. Until then, Update keeps moving the list back to its first row.
	/// </summary>
	private bool m_appearAnimCompleted = false;

	private void Awake()
	{
		// Both components are attached here, so the mode helper's init can use them.
		m_friendsComp = uiFriendsRoot.AddComponent<FriendsComp>();
		m_friendsComp.onItemCheckChanged = () =>
		{
			onItemCheckChanged();
		};

		m_nonFriendsComp = uiNonFriendsRoot.AddComponent<NonFriendsComp>();
	}

	private void Start()
	{
		FennoDorEventComponent eventComp = GetEventComp();
		
		// User info may arrive before or after init. It is stored either way, and the helper is
		// told only once it exists. If it has not arrived by init, the list is built with a null
		// user entry.
		eventComp.Listen<SocialProps.UserInfo>(
			(e) => 
			{
				m_userInfo = e.info;
				if (null != m_modeHelper)
				{
					m_modeHelper.updateUserInfo();
				}
			});
	}
	
	private void Update()
	{
		if (!m_appearAnimCompleted)
		{
			m_modeHelper.moveListViewToTop();
		}
	}
	
	protected override void OnAppearFinished()
	{
		m_appearAnimCompleted = true;
	}

	public void init(List<ZSocial.FriendInfo> friendsInfo)
	{
		m_friendsInfo = friendsInfo;
		// A null or empty list selects the non-friends layout.
		if (null == friendsInfo || 0 == friendsInfo.Count)
		{
			m_modeHelper = new ModeNonFriendsHelper(this);
		}
		else
		{
			m_modeHelper = new ModeFriendsHelper(this);
		}
		m_modeHelper.init();
		// Applies m_checkAll, which is false on the first call, so the mark starts hidden and no
		// row starts selected.
		handleCheckAll();
	}
	
	public void onAskFriends()
	{
		// When offline, a translated tip is shown and nothing is sent.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_NO_NETWORK_SYSTEM_DESC")));
			return;
		}

		GetEventComp().Send(GameEvents.ShareToFbMessenger.Create());
	}

	public void onGiveHeart()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GetEventComp().Send(GameEvents.PromptShowTip.Create(Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_NO_NETWORK_SYSTEM_DESC")));
			return;
		}

		m_modeHelper.giveHeart();
	}

	public void onGrantFriendPermission()
	{
	}

	public void onCheckAll()
	{
		// The flag turns on only if some row is still unselected, and otherwise it is forced off.
		// Example: every friend is already ticked and the flag is on, so pressing again turns it
		// off and setCheckAll(false) unticks them all.
		m_checkAll = m_modeHelper.canCheckAll() && !m_checkAll;
		handleCheckAll();
	}

	private void handleCheckAll()
	{
		uiCheckGo.SetActive(m_checkAll);
		m_modeHelper.setCheckAll(m_checkAll);
	}

	private void onItemCheckChanged()
	{
		// The mark shows once no unselected row is left, for example after the last one is ticked
		// by hand. It also shows when every friend is in the heart-sent state.
		m_checkAll = !m_modeHelper.canCheckAll();
		uiCheckGo.SetActive(m_checkAll);
	}

	/// <summary>
	/// One implementation per layout. It gives subclasses read access to the dialog's roots, stored
	/// data and components.
	/// </summary>
	private abstract class ModeHelper
	{
		protected ModeHelper(ZMainFriendDialog dialog, Mode mode)
		{
			m_dialog = dialog;
			m_mode = mode;
		}
		
		public abstract void init();
		public abstract void moveListViewToTop();
		public abstract void updateUserInfo();
		public abstract void updateFriendsInfo();
		public abstract bool canCheckAll();
		public abstract void setCheckAll(bool checkAll);
		public abstract void giveHeart();

		protected GameObject uiFriendsRoot
		{
			get { return m_dialog.uiFriendsRoot; }
		}
		
		protected GameObject uiNonFriendsRoot
		{
			get { return m_dialog.uiNonFriendsRoot; }
		}
		
		protected List<ZSocial.FriendInfo> friendsInfo
		{
			get { return m_dialog.m_friendsInfo; }
		}
		
		protected ZSocial.UserInfo userInfo
		{
			get { return m_dialog.m_userInfo; }
		}
		
		protected FriendsComp friendsComp
		{
			get { return m_dialog.m_friendsComp; }
		}
		
		protected NonFriendsComp nonFriendsComp
		{
			get { return m_dialog.m_nonFriendsComp; }
		}
		
		public Mode mode
		{
			get { return m_mode; }
		}

		private ZMainFriendDialog m_dialog = null;
		private readonly Mode m_mode = Mode.friends;
	}

	private enum Mode
	{
		friends,
		nonFriends
	}

	/// <summary>
	/// Owns the ItemData list for the player and friends, and supplies rows to the LoopListView2 on
	/// request.
	/// </summary>
	private class FriendsComp : ZComponentBase
	{
		private void Awake()
		{
			m_userListView = GetComponentInChildren<LoopListView2>();
		}

		public Action onItemCheckChanged
		{
			get { return m_onItemCheckChanged; }
			set { m_onItemCheckChanged = value; }
		}
	
		public void init(List<ZSocial.FriendInfo> friends, ZSocial.UserInfo user)
		{
			prepareItemData(friends, user);
			// The list view builds rows lazily through onGetItemByIndex, up to the count passed
			// here.
			m_userListView.InitListView(m_itemData.Count, onGetItemByIndex);
			m_userListView.MovePanelToItemIndex(0, 0);
		}

		public void moveListViewToTop()
		{
			m_userListView.MovePanelToItemIndex(0, 0);
		}
	
		/// <summary>
		/// Only the player's entry is replaced. The caller must call refresh to redraw, as
		/// ModeFriendsHelper does.
		/// </summary>
		public void updateUserInfo(ZSocial.UserInfo user)
		{
			foreach (ItemData data in m_itemData)
			{
				if (data.isUser)
				{
					data.info = user;
				}
			}
		}

		/// <summary>
		/// Re-sorts only; redrawing is left to the caller.
		/// </summary>
		public void updateFriendsInfo()
		{
			sortItemData();
		}

		public void refresh()
		{
			m_userListView.RefreshAllShownItem();
		}

		public bool canCheckAll()
		{
			// True if at least one row is unselected. Heart-sent rows and rows with no state, such
			// as the player's, do not count.
			bool canCheckAll = false;
			foreach (ItemData data in m_itemData)
			{
				if (data.isUnselected)
				{
					canCheckAll = true;
					break;
				}
			}
			return canCheckAll;
		}

		/// <summary>
		/// Only switches rows between selected and unselected. Heart-sent rows and stateless rows
		/// keep their state.
		/// </summary>
		public void setCheckAll(bool checkAll)
		{
			foreach (ItemData data in m_itemData)
			{
				if (checkAll)
				{
					if (data.isUnselected)
					{
						data.setSelected();
					}
				}
				else
				{
					if (data.isSelected)
					{
						data.setUnselected();
					}
				}
			}
			refresh();
		}

		public void giveHeart()
		{
			List<ZSocial.FriendInfo> friendInfoList = new List<ZSocial.FriendInfo>();
			List<ItemData> itemDataList = new List<ItemData>();
			// Selected rows are gathered twice: their friend info for the event, and their
			// ItemData to requery afterwards.
			foreach (ItemData data in m_itemData)
			{
				if (data.isSelected)
				{
					friendInfoList.Add(data.friendInfo);
					itemDataList.Add(data);
				}
			}

			// Send event to friends in list, no more.
			if (0 == friendInfoList.Count)
			{
				return;
			}

			// One event carries all chosen friends.
			GetEventComp().Send(GameEvents.SendHeartToFriend.Create(friendInfoList));

			// set item data for self
			foreach (ItemData data in itemDataList)
			{
				// Each sent row asks again whether a heart can be sent. Its state changes when the
				// answer callback runs, for example to heartSent.
				data.updateState();
			}

			refresh();

            var cfg = FennoDorTableTools.GetDailyTaskCfg(ZDailyTaskType.SendNEnergies);

			// add task progress
            GetEventComp().Send(GameEvents.DailyTaskProgressAdded.Create(Convert.ToInt32(cfg.Id), friendInfoList.Count));
            GetEventComp().Send(GameEvents.ZGB_SendSystemTapBi.Create("send_energy"));
		}

		private LoopListViewItem2 onGetItemByIndex(LoopListView2 listView, int index)
		{
			// Indices outside m_itemData produce no item.
			if (0 > index || index >= m_itemData.Count)
			{
				return null;
			}

			LoopListViewItem2 item = listView.NewListViewItem("user_info");
			// The row object may already carry an Item, so it is fetched or added, then filled
			// from this index's data.
			Item itemComp = GameUtils.GetOrAddComponent<Item>(item.gameObject);
			ItemData itemData = m_itemData[index];

			itemComp.initWithItemData(itemData, this);
			// The rank caption is 1-based, so index 0 shows "1".
			itemComp.setIndex(index);

			return item;
		}

		private void prepareItemData(List<ZSocial.FriendInfo> friends, ZSocial.UserInfo user)
		{
			foreach (ZSocial.FriendInfo info in friends)
			{
				m_itemData.Add(new ItemData(false, info));
			}
			
			// The player gets exactly one entry, so the list has friends.Count + 1 rows.
			m_itemData.Add(new ItemData(true, user));

			sortItemData();
		}
	
		private void sortItemData()
		{
			// Sorts descending by level, then house id, then room id. The player's values come
			// from local runtime data (current house and room), and friends' values come from
			// their newest house and room. Example: levels 12 and 9 put 12 first; with equal
			// levels, house 3 comes before house 2.
			m_itemData.Sort((ItemData lhs, ItemData rhs) =>
				{
					int lhsLevel = -1;
					int rhsLevel = -1;
					int lhsHouse = -1;
					int rhsHouse = -1;
					int lhsRoom = -1;
					int rhsRoom = -1;
				
					if (lhs.isUser)
					{
						lhsLevel = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
						lhsHouse = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.id;
						lhsRoom = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.id;
					}
					else
					{
						lhsLevel = lhs.friendInfo.level;
						lhsHouse = lhs.friendInfo.newestHouseId;
						lhsRoom = lhs.friendInfo.newestRoomId;
					}
				
					if (rhs.isUser)
					{
						rhsLevel = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
						rhsHouse = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.id;
						rhsRoom = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.id;
					}
					else
					{
						rhsLevel = rhs.friendInfo.level;
						rhsHouse = rhs.friendInfo.newestHouseId;
						rhsRoom = rhs.friendInfo.newestRoomId;
					}
				
					Func<int, int, int> get = (int ilhs, int irhs) =>
					{
						// Returns -1 when the left value is larger, which puts larger values
						// first.
						return ilhs > irhs ? -1 : ilhs == irhs ? 0 : 1;
					};
				
					int result = get(lhsLevel, rhsLevel);
					if (0 != result)
					{
						return result;
					}
				
					result = get(lhsHouse, rhsHouse);
					if (0 != result)
					{
						return result;
					}
				
					return get(lhsRoom, rhsRoom);
				});
		}
	
		private LoopListView2 m_userListView = null;
		private Action m_onItemCheckChanged = null;

		private List<ItemData> m_itemData = new List<ItemData>();
	}

	/// <summary>
	/// Shows only the player's own card, found under the child "user_info".
	/// </summary>
	private class NonFriendsComp : ZComponentBase
	{
		private void Awake()
		{
			m_user = transform.Find("user_info").gameObject.AddComponent<Item>();
		}

		public void init(ZSocial.UserInfo userInfo)
		{
			m_user.initWithUserInfo(userInfo);
		}
	
		public void updateUserInfo(ZSocial.UserInfo userInfo)
		{
			m_user.updateWithUserInfo(userInfo);
		}
	
		private Item m_user = null;
	}

	/// <summary>
	/// Shows the friends root and forwards every call to FriendsComp. Info updates are followed by
	/// refresh so visible rows redraw.
	/// </summary>
	private class ModeFriendsHelper : ModeHelper
	{
		public ModeFriendsHelper(ZMainFriendDialog dialog) : base(dialog, Mode.friends)
		{
		}

		public override void init()
		{
			uiFriendsRoot.SetActive(true);
			uiNonFriendsRoot.SetActive(false);

			friendsComp.init(friendsInfo, userInfo);
		}
		
		public override void moveListViewToTop()
		{
			friendsComp.moveListViewToTop();
		}

		public override void updateUserInfo()
		{
			friendsComp.updateUserInfo(userInfo);
			friendsComp.refresh();
		}

		public override void updateFriendsInfo()
		{
			friendsComp.updateFriendsInfo();
			friendsComp.refresh();
		}

		public override bool canCheckAll()
		{
			return friendsComp.canCheckAll();
		}

		public override void setCheckAll(bool checkAll)
		{
			friendsComp.setCheckAll(checkAll);
		}

		public override void giveHeart()
		{
			friendsComp.giveHeart();
		}
	}

	/// <summary>
	/// Operations that only apply to the list do nothing here. canCheckAll is always false, so
	/// onCheckAll always leaves the flag off.
	/// </summary>
	private class ModeNonFriendsHelper : ModeHelper
	{
		public ModeNonFriendsHelper(ZMainFriendDialog dialog) : base(dialog, Mode.nonFriends)
		{
		}

		public override void init()
		{
			uiFriendsRoot.SetActive(false);
			uiNonFriendsRoot.SetActive(true);

			nonFriendsComp.init(userInfo);
		}

		public override void moveListViewToTop()
		{
		}
	
		public override void updateUserInfo()
		{
			nonFriendsComp.updateUserInfo(userInfo);
		}

		public override void updateFriendsInfo()
		{
		}

		public override bool canCheckAll()
		{
			return false;
		}

		public override void setCheckAll(bool checkAll)
		{
		}

		public override void giveHeart()
		{
		}
	}

	/// <summary>
	/// Data for one row: the player (UserInfo) or a friend (FriendInfo), stored as object, plus a
	/// nullable state. The player's state stays null, which hides the check UI and blocks onCheck.
	/// </summary>
	private class ItemData
	{
		private enum State
		{
			selected, // for item in list
			unselected,
			heartSent
		}
		
		public ItemData(bool isUser, object info)
		{
			m_isUser = isUser;
			m_info = info;
		
			updateState();
		}
		
		public bool isUser { get { return m_isUser; } }
		/// <summary>
		/// An as-cast yields null when the stored object is the other type.
		/// </summary>
		public ZSocial.UserInfo userInfo { get { return (m_info as ZSocial.UserInfo); } }
		public ZSocial.FriendInfo friendInfo { get { return (m_info as ZSocial.FriendInfo); } }
		public object info { set { m_info = value; } }
		
		public bool stateNotSet { get { return (!m_state.HasValue); }}
		public bool isSelected { get { return (m_state.HasValue && m_state.Value == State.selected); } }
		public bool isUnselected { get { return (m_state.HasValue && m_state.Value == State.unselected); } }
		public bool isHeartSent { get { return (m_state.HasValue && m_state.Value == State.heartSent); } }
		
		public void setSelected()
		{
			m_state = State.selected;
		}
		
		public void setUnselected()
		{
			m_state = State.unselected;
		}

		public void setHeartSent()
		{
			m_state = State.heartSent;
		}
		
		/// <summary>
		/// A friend's state comes from the CanSendHeartToFriend callback: allowed gives unselected,
		/// and refused gives heartSent. Until the callback runs, the state keeps its previous
		/// value, which is null on construction.
		/// </summary>
		public void updateState()
		{
			if (m_isUser)
			{
				m_state = null;
			}
			else
			{
				Singleton<ZEventManager>.Instance.Send(
					GameEvents.CanSendHeartToFriend.Create(
						friendInfo.id,
						(bool canSend) => 
						{
							if (canSend)
							{
								m_state = State.unselected;
							}
							else
							{
								m_state = State.heartSent;
							}
						}
					)
				);
			}
		}
	
		private readonly bool m_isUser = true;
		private object m_info = null;
		private State? m_state = null;
	}

	/// <summary>
	/// View for one row. Awake resolves child objects by fixed paths under "root".
	/// </summary>
	private class Item : ZComponentBase
	{
		private void Awake()
		{
			m_icon = transform.Find("root/icon").GetComponent<Image>();
			m_gameUserName = transform.Find("root/name").GetComponent<Text>();
			m_fbName = transform.Find("root/fbname").GetComponent<Text>();
			m_level = transform.Find("root/level/desc").GetComponent<Text>();
			m_roomButton = transform.Find("root/room").GetComponent<Button>();
			m_roomButton.onClick.AddListener(() => { onRoomClicked(); });
			m_roomDesc = transform.Find("root/room/desc").GetComponent<Text>();
			m_roomBackground = transform.Find("root/room").GetComponent<Image>();
			m_roomIcon = transform.Find("root/room/icon").gameObject;
			m_beautyValue = transform.Find("root/room/beauty/value").GetComponent<Text>();
			m_stateGo = transform.Find("root/status_root").gameObject;
			m_checkButton = m_stateGo.GetComponent<Button>();
			m_checkButton.onClick.AddListener(() => { onCheck(); });
			m_stateBackgroundGo = transform.Find("root/status_root/background").gameObject;
			m_checkGo = transform.Find("root/status_root/check").gameObject;
			m_sentGo = transform.Find("root/status_root/sent").gameObject;
			m_userBackgroundGo = transform.Find("root/user_background").gameObject;
			m_friendBackgrondGo = transform.Find("root/friend_background").gameObject;
			m_index = transform.Find("root/rank/caption").GetComponent<Text>();
		}

		public void setIndex(int index)
		{
			m_index.text = (index + 1).ToString();
		}
		
		public void initWithItemData(ItemData itemData, FriendsComp friendsComp)
		{
			m_itemData = itemData;
			m_friendsComp = friendsComp;
			// A null item is stored, and the visuals are left as they were.
			if (null == itemData)
			{
				return;
			}

			m_userBackgroundGo.SetActive(itemData.isUser);
			m_friendBackgrondGo.SetActive(!itemData.isUser);

			if (itemData.isUser)
			{
				initWithUserInfo(itemData.userInfo);
			}
			else
			{
				initWithFriendInfo(itemData.friendInfo);
			}
		}
	
		public void initWithUserInfo(ZSocial.UserInfo userInfo)
		{
			// The local user name is passed through GetNameDescription with 15 and written to both
			// name labels. updateWithUserInfo then overwrites fbName with the social name when
			// userInfo is not null.
			string prefix = ZSocialLogicBase.GetNameDescription(Singleton<FennoDorRuntime>.Instance.userData.GetUserName(), 15);
			ZLocalizeLabel.SetText(m_fbName, prefix);
			updateWithUserInfo(userInfo);
			ZLocalizeLabel.SetText(m_gameUserName, (!string.IsNullOrEmpty(prefix)) ? prefix : string.Empty);
			m_level.text = Singleton<FennoDorRuntime>.Instance.userData.GetLevel().ToString();

			// The player's own room cannot be clicked, and its icon and background are hidden.
			m_roomButton.enabled = false;
			m_roomBackground.enabled = false;
			m_roomIcon.SetActive(false);
			ZTableHouse.Entry newestHouse = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.newestHouse.entry;
			int newestRoomId = (int)Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.newestRoom.id;
			// The room label is built from the newest house's title, its id and the room's 1-based
			// position in that house. The beauty value below comes from the current room instead.
			ZLocalizeLabel.SetText(m_roomDesc, "TID_UI_FRIEND_ROOM_NAME", Singleton<ZLocalizationManager>.Instance.Translate(newestHouse.Title), Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.newestHouse.id.ToString(), (FennoDorTableTools.GetRoomIndexOfHouse(newestHouse.Id, newestRoomId) + 1).ToString());
			m_beautyValue.text = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.beautyValue.ToString();

			updateStateUi();
		}
	
		public void updateWithUserInfo(ZSocial.UserInfo userInfo)
		{
			if (null == userInfo)
			{
				return;
			}
			Singleton<ZImageManager>.Instance.GetImage(m_icon, userInfo.picture);
			ZLocalizeLabel.SetText(m_fbName, (!string.IsNullOrEmpty(userInfo.name)) ? userInfo.name : string.Empty);
		}
	
		private void initWithFriendInfo(ZSocial.FriendInfo friendInfo)
		{
			Singleton<ZImageManager>.Instance.GetImage(m_icon, friendInfo.picture);
			ZLocalizeLabel.SetText(m_fbName, friendInfo.name);
			ZLocalizeLabel.SetText(m_gameUserName, (!string.IsNullOrEmpty(friendInfo.gameUserName)) ? friendInfo.gameUserName : friendInfo.name);
			// A negative level shows an empty label. The same applies to the beauty value below.
			m_level.text = (0 <= friendInfo.level) ? friendInfo.level.ToString() : string.Empty;

			m_roomButton.enabled = true;
			m_roomBackground.enabled = true;
			m_roomIcon.SetActive(true);
			// A negative house or room id leaves the room label empty.
			if (0 > friendInfo.newestHouseId || 0 > friendInfo.newestRoomId)
			{
				m_roomDesc.text = string.Empty;
			}
			else
			{
				ZTableHouse.Entry houseInfo = ZTableManager.Instance.GetHouseByID(friendInfo.newestHouseId);
				ZLocalizeLabel.SetText(m_roomDesc, "TID_UI_FRIEND_ROOM_NAME", Singleton<ZLocalizationManager>.Instance.Translate(houseInfo.Title), friendInfo.newestHouseId.ToString(), (FennoDorTableTools.GetRoomIndexOfHouse(houseInfo.Id, friendInfo.newestRoomId) + 1).ToString());
			}

			m_beautyValue.text = (0 <= friendInfo.newestRoomBeautyValue) ? friendInfo.newestRoomBeautyValue.ToString() : string.Empty;

			updateStateUi();
		}

		private void onRoomClicked()
		{
			if (m_itemData.isUser)
			{
				return;
			}

			ZSocial.FriendInfo friend = m_itemData.friendInfo;
			GetEventComp().Send(GameEvents.EnterFriendRoom.Create(friend));
		}

		private void onCheck()
		{
			// Rows with no state (the player, or a friend with no answer yet) and heart-sent rows
			// cannot toggle.
			if (null == m_itemData || m_itemData.stateNotSet || m_itemData.isHeartSent)
			{
				return;
			}

			if (m_itemData.isSelected)
			{
				m_itemData.setUnselected();
			}
			else
			{
				m_itemData.setSelected();
			}

			updateStateUi();

			// The dialog uses this callback to recompute its check-all mark.
			if ((null != m_friendsComp) && (null != m_friendsComp.onItemCheckChanged))
		    {
				m_friendsComp.onItemCheckChanged();
			}
		}

		private void updateStateUi()
		{
			// The status area is hidden for the player and stateless rows. Otherwise it shows
			// either the sent mark or an enabled checkbox.
			if (null == m_itemData || m_itemData.isUser || m_itemData.stateNotSet)
			{
				m_checkButton.enabled = false;
				m_stateGo.SetActive(false);
			}
			else
			{
				m_stateGo.SetActive(true);
				m_stateBackgroundGo.SetActive(!m_itemData.isHeartSent);
				m_sentGo.SetActive(m_itemData.isHeartSent);
				m_checkGo.SetActive(m_itemData.isSelected);
				m_checkButton.enabled = (!m_itemData.isHeartSent);
			}
		}
	
		private Image m_icon = null;
		private Text m_gameUserName = null;
		private Text m_fbName = null;
		private Text m_level = null;
		private Text m_roomDesc = null;
		private Image m_roomBackground = null;
		private GameObject m_roomIcon = null;
		private Text m_beautyValue = null;
		private GameObject m_stateGo = null;
		private GameObject m_stateBackgroundGo = null;
		private GameObject m_checkGo = null;
		private GameObject m_sentGo = null;
		private Button m_roomButton = null;
		private Button m_checkButton = null;

		private ItemData m_itemData = null;
		private FriendsComp m_friendsComp = null;
		private GameObject m_userBackgroundGo = null;
		private GameObject m_friendBackgrondGo = null;
		private Text m_index;
	}
}
