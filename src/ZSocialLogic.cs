/*
 * Runs the game's social login and friends features: it answers event-bus requests for logging in,
 * pop-up dialogs, invites and sending hearts, and exposes the saved friend list as a property. On
 * Start it loads the per-day heart record and the saved friend list, then begins a retry loop. The
 * loop first fetches the friend list from the social manager, then asks the game server for each
 * friend's game profile, and finally copies the enriched active list into the saved list on the
 * main thread. A successful login, or a logged-in status event, reloads friends and restarts that
 * loop. isLoginning drops a manual login request while another is running, and
 * _isFetchingFriendsInfo stops a second loop from starting.
 */
using System;
using System.Collections.Generic;
using UE = UnityEngine;

public class ZSocialLogic : ZSocialLogicBase
{
	public ZSocialLogic() {}

	/// <summary>
	/// CheckSendHeart compares each friend's count for the day against this limit, so with 1 a
	/// friend can get one heart per local day.
	/// </summary>
	const int MAX_TIMES_TO_SEND_HEART_PER_DAY = 1;

	/// <summary>
	/// Counts hearts sent to each friend on the current local date and keeps the date and counts in
	/// PlayerPrefs. Counts from an earlier day are not removed at load; they are dropped on the
	/// first send of a new day.
	/// </summary>
	public class CheckSendHeart
	{
		const string KEY_DATE = "zsl.csh.date";
		const string KEY_SENT_TIMES = "zsl.csh.uisht";

		/// <summary>
		/// Date that the counts belong to, in yyyy-MM-dd form. It is null until a stored date is
		/// loaded or a heart is sent.
		/// </summary>
		string m_date;
		Dictionary<string, int> m_sentTimes = new Dictionary<string, int>();

		public CheckSendHeart() {}

		/// <summary>
		/// If the stored date is not today, every count is stale, so the answer depends only on
		/// maxTimes being positive. Example: date is yesterday, count 1, maxTimes 1, so the method
		/// returns true.
		/// </summary>
		public bool canSendHeart(string friendFbUserId, int maxTimes) {
			string curDate = getCurrentDate();
			if (curDate == m_date) {
				int sentTimes = 0;
				if (m_sentTimes.ContainsKey(friendFbUserId)) {
					sentTimes = m_sentTimes[friendFbUserId];
				}
				return sentTimes < maxTimes;
			} else {
				return 0 < maxTimes;
			}
		}

		/// <summary>
		/// A send on the same day adds one to the friend's count. On a new day the whole dictionary
		/// is reset to this one friend with count 1. Each call saves at once.
		/// </summary>
		public void sendHeart(string friendFbUserId) {
			string curDate = getCurrentDate();
			if (curDate == m_date) {
				if (!m_sentTimes.ContainsKey(friendFbUserId)) {
					m_sentTimes[friendFbUserId] = 0;
				}
				m_sentTimes[friendFbUserId] += 1;
			} else {
				m_date = curDate;
				m_sentTimes.Clear();
				m_sentTimes[friendFbUserId] = 1;
			}
			save();
		}

		/// <summary>
		/// State is cleared first so nothing from before survives. If the keys are missing, the
		/// date stays null and canSendHeart treats every friend as not yet sent to.
		/// </summary>
		public void load() {
			m_date = null;
			m_sentTimes.Clear();
			if (UE.PlayerPrefs.HasKey(KEY_DATE)) {
				m_date = UE.PlayerPrefs.GetString(KEY_DATE);
			}
			if (UE.PlayerPrefs.HasKey(KEY_SENT_TIMES)) {
				string json = UE.PlayerPrefs.GetString(KEY_SENT_TIMES);
				JSONObject root = JSONObject.Create(json);
				for (int i = 0; i < root.keys.Count; i++) {
					string fbUserId = root.keys[i];
					int sentTimes = 0;
					root.GetField(ref sentTimes, fbUserId);
					m_sentTimes[fbUserId] = sentTimes;
				}
			}
		}

		/// <summary>
		/// Writes the date and the counts as one JSON object keyed by friend id. It is only called
		/// from sendHeart, after m_date has been set.
		/// </summary>
		void save() {
			UE.PlayerPrefs.SetString(KEY_DATE, m_date);
			JSONObject root = JSONObject.Create(JSONObject.Type.OBJECT);
			foreach (KeyValuePair<string, int> pair in m_sentTimes) {
				root.SetField(pair.Key, pair.Value);
			}
			UE.PlayerPrefs.SetString(KEY_SENT_TIMES, root.ToString());
		}

		/// <summary>
		/// The fixed yyyy-MM-dd format lets days be compared by plain string equality.
		/// </summary>
		string getCurrentDate() {
			return ZTimeUtils.GetLocalStableDateTime().ToString("yyyy-MM-dd");
		}
	}

	CheckSendHeart m_checkSendHeart = new CheckSendHeart();
	/// <summary>
	/// The saved list feeds the Friends property and the friends dialog. The active list is fetched
	/// and filled with profile data, then copied into the saved list.
	/// </summary>
	ZSocial.Friends m_serializedFriends = new ZSocial.Friends(true);
	ZSocial.Friends m_activeFriends = new ZSocial.Friends(false);

	#region MonoBehaviour

	/// <summary>
	/// Stored data is loaded before the fetch starts, so the Friends property returns saved friends
	/// until the fetch finishes.
	/// </summary>
	void Start()
	{
		m_checkSendHeart.load();
		m_serializedFriends.load();
		TryStartFetchFriendsInfo();
	}

	#endregion // MonoBehaviour

	protected override void registerEvents()
	{
		base.registerEvents();

		FennoDorEventComponent eventComp = GetEventComp();

		// The property is built from the saved list each time it is read.
		eventComp.DefineProperty<SocialProps.Friends>(() => {
			return SocialProps.Friends.Create(m_serializedFriends.friends);
		});

		eventComp.Listen<GameEvents.SocialRetriveLogin>((GameEvents.SocialRetriveLogin evt) => {
			this.Delay(0.1f, () => {
				TryRetriveLogin(evt.callback);
			});
		});
		// Binding is set to true first and reset to false on each path that does not end in a
		// successful login: a login already running, a game login that did not succeed, or a
		// failed login.
		eventComp.Listen<GameEvents.SocialManualLogin>((GameEvents.SocialManualLogin evt) => {
			Singleton<ZSocialManagerFB>.Instance.Binding = true;
			if (isLoginning) {
				UE.Debug.LogFormat("LoginProcedure >> FB, GameEvents.SocialManualLogin, is loginning, ignore cmd");
				Singleton<ZSocialManagerFB>.Instance.Binding = false;
				return;
			}
			// The social login only goes ahead once the game's own login status is LOGIN_SUCCESS.
			// Otherwise a network error prompt is shown.
			GetEventComp().Send(GameEvents.GetLoginStatus.Create((ZLoginLogic.LoginState status) => {
				if (status != ZLoginLogic.LoginState.LOGIN_SUCCESS) {
					GameUtils.Prompt(GameUtils.Localization("TID_CODE_FB_NET_ERROR"));
					Singleton<ZSocialManagerFB>.Instance.Binding = false;
					return;
				}
				isLoginning = true;
				UE.Debug.LogFormat("LoginProcedure >> FB, GameEvents.SocialManualLogin");
				// The true argument marks this as a manual login. isLoginning is cleared in the
				// callback whatever the outcome, so later requests are accepted again.
				StartLogin((bool success, string fbId) => {
					UnityEngine.Debug.LogFormat("LoginProcedure >> FB, GameEvents.SocialManualLogin: isSuccess: {0}", success);
					if (success) {
						GetEventComp().Send(GameEvents.SocialLoggedIn.Create("facebook", _socialInfoToConfirm.id, evt.fromWhere.ToString(), fbId));
					} else {
						Singleton<ZSocialManagerFB>.Instance.Binding = false;
					}
					isLoginning = false;
				}, true);
			}));
		});
		// Handles only the two social pop events. The guide is shown once ever, tracked by
		// KEY_FB_GUIDE, and only for an unbound, logged-out player whose level has reached the
		// configured threshold. Otherwise the trigger gets null.
		eventComp.Listen((GameEvents.TryPopDialog evt) => {
			if (evt.eventType != ZPopDialogLogic.PopEvent.fb_guide &&
				evt.eventType != ZPopDialogLogic.PopEvent.fb_bind_reward) {
				return;
			}

			if (evt.eventType == ZPopDialogLogic.PopEvent.fb_guide) {
				bool hasPoppedGuide = UE.PlayerPrefs.GetInt(KEY_FB_GUIDE, 0) > 0;
				if (!Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb && !IsLoggedIn() &&
				    Singleton<FennoDorRuntime>.Instance.userData.GetLevel() >= ZTableManager.Instance.GetGameConfig().entries[0].FbLoginGuide &&
				    !hasPoppedGuide) {
					evt.trigger.Invoke(Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_FB_Guide_Dialog"));
					UE.PlayerPrefs.SetInt(KEY_FB_GUIDE, 1);
				} else {
					evt.trigger.Invoke(null);
				}
			} else if (evt.eventType == ZPopDialogLogic.PopEvent.fb_bind_reward) {
				// The reward dialog is offered when the player is logged in but the account is not
				// yet bound.
				if (IsLoggedIn() && !Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb) {
					evt.trigger.Invoke(Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Get_Reward_Dialog"));
				}
			}
		});
		eventComp.Listen((GameEvents.SocialBindFbReward evt) => {
			Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Get_Reward_Dialog");
		});

		eventComp.Listen((GameEvents.ShowFriendsDialog e) => {
			ShowFriendsDialog();
		});
		eventComp.Listen((GameEvents.ShareToFbMessenger e) => {
			ShareToFbMessenger();
		});
		eventComp.Listen((GameEvents.CanSendHeartToFriend e) => {
			CanSendHeartToFriend(e.fbUserId, e.callback);
		});
		eventComp.Listen((GameEvents.SendHeartToFriend e) => {
			SendHeartToFriend(e.friends);
		});
		// Reloads friends only when the social manager reports a login.
		eventComp.Listen((SocialProps.IsLoggedIn e) => {
			if (Singleton<ZSocialManagerFB>.Instance.IsLoggedIn()) {
				ReloadFriends();
			}
		});
		eventComp.Listen((GameEvents.ZGS_UpdateSerializedFriends e) => {
			UpdateSerializedFriends(e.friendInfo);
		});
	}

	protected override void OnBeginFBOperation() {
	}

	protected override void OnEndFBOperation() {
	}

	/// <summary>
	/// Decides whether to restore a login at startup. Each branch records its outcome under the
	/// fb_welcome debug key. A player who is already logged in gets true at once. An old user who
	/// is logged out gets a non-manual login. A new user gets false, with no login attempt, and the
	/// social.pop.welcome pref is set to 1.
	/// </summary>
	private void TryRetriveLogin(Action<bool> callback) {
		if (!IsInitialized()) {
			GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "facebook sdk not initialized"));
			callback.Invoke(false);
			return;
		}
		if (Singleton<ZSocialManagerFB>.Instance.IsJustLoggedOut()) {
			GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "has just logged out"));
			callback.Invoke(false);
			return;
		}
		UnityEngine.Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin()");
		if (IsOldUser() || IsLoggedIn()) {
			if (IsLoggedIn()) {
				UnityEngine.Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin(): IsLoggedIn");
				GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "try retrive login logged in old user"));
				callback.Invoke(true);
			} else {
				UnityEngine.Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin(): Not IsLoggedIn");
				GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "try retrive login logged out old user"));
				StartLogin((bool succ, string fbId) => {
					callback.Invoke(succ);
				}, false);
			}
		} else {
			UnityEngine.Debug.LogFormat("LoginProcedure >> FB, TryRetriveLogin(): is not old user and not logged in");
			var ppDay = UE.PlayerPrefs.GetInt("social.pop.welcome", 0);
			GetEventComp().Send(GameEvents.DebugSetValue.Create("fb_welcome", "try retrive login new user " + ppDay));
			UnityEngine.PlayerPrefs.SetInt("social.pop.welcome", 1);
			callback.Invoke(false);
		}
	}

	/// <summary>
	/// Wraps the base login in a waiting dialog. The dialog is hidden before the caller's callback
	/// runs, and friends are reloaded after it, but only on success.
	/// </summary>
	protected override void StartLogin(Action<bool, string> callback, bool manually = false) {
		ZMainWaitingDialog.ShowWaiting();
		UnityEngine.Debug.LogFormat("LoginProcedure >> FB, ShowWaiting()");
		ZAdLogic.SetLeavingApplicationReason(ZAdLogic.LEAVING_APPLICATION_REASON.PAUSE_FOR_RATING);
		base.StartLogin((bool isOk, string fbId) => {
			ZMainWaitingDialog.HideWaiting();
			callback.Invoke(isOk, fbId);
			if (isOk) {
				ReloadFriends();
			}
		}, manually);
	}

	/// <summary>
	/// Reloads the saved list from storage, clears the active list's fetched state and resets
	/// _friendsPropDefined, so the next loop fetches the friend list again. If a loop is already
	/// running, TryStartFetchFriendsInfo does nothing.
	/// </summary>
	private void ReloadFriends() {
		m_serializedFriends.load();
		m_activeFriends.clearFetched();

		_friendsPropDefined = false;
		TryStartFetchFriendsInfo();
	}

	/// <summary>
	/// With no network the dialog gets null instead of the saved friends.
	/// </summary>
	private void ShowFriendsDialog() {
		ZMainFriendDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Friend_Dialog") as ZMainFriendDialog;

		if (UE.Application.internetReachability == UE.NetworkReachability.NotReachable) {
			dialog.init(null);
		} else {
			dialog.init(m_serializedFriends.friends);
		}
	}

	private const string KEY_FB_GUIDE = "HAS_POPUP_FB_GUIDE";

	/// <summary>
	/// If Messenger is installed, it shares with a link built from the game name and the lowercased
	/// language. If not, it falls back to SendMessageToFriends with an empty recipient list and
	/// ignores the result.
	/// </summary>
	private void ShareToFbMessenger() {
		string title = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_FB_INVITATION_TITLE");
		string content = Singleton<ZLocalizationManager>.Instance.Translate("TID_UI_FB_INVITE_FRIEND_DESC");
		string lang = Singleton<ZLocalizationManager>.Instance.CurrentLang.ToLower();
		string link = string.Format("{0}/{1}/{2}/{3}",
			"https://share.game.example",
			FennoDorConfig.GameName,
			"invite_friends",
			lang
		);
		string image = FennoDorConfig.ShareImageUrlToFbMessenger;
		if (Singleton<ZSocialManagerFB>.Instance.IsFbMessengerInstalled()) {
			Singleton<ZSocialManagerFB>.Instance.ShareToFbMessenger(title, content, image, link);
		} else {
			Singleton<ZSocialManagerFB>.Instance.SendMessageToFriends(content, title, new List<string>(), (ZSocial.ActionResult result, List<string> ids) => {});
		}
	}

	/// <summary>
	/// Has three outcomes. An empty active list is fetched and copied without any server query, and
	/// reports true. Offline reports false, which the loop retries after 10 seconds. Otherwise it
	/// requests the listed fields for every friend by Facebook id.
	/// </summary>
	protected void SetFriendsInfoRelatedToUserData(Action<bool> callback) {
		if (m_activeFriends.friends.Count == 0) {
			m_activeFriends.fetch();
			Singleton<ZMainThreadRunner>.Instance.CallInMainThread(() => {
				m_serializedFriends.copyFrom(m_activeFriends);
				if (callback != null) {
					callback.Invoke(true);
				}
			});
			return;
		}

		if (Singleton<FennoDorRuntime>.Instance.isOffline) {
			if (callback != null) {
				callback.Invoke(false);
			}
			return;
		}

		List<string> friendFbIds = new List<string>();
		foreach (ZSocial.FriendInfo friend in m_activeFriends.friends) {
			friendFbIds.Add(friend.id);
		}

		List<string> needFields = new List<string>();
		needFields.Add("_userId");
		needFields.Add("_facebookId");
		needFields.Add("_userName");
		needFields.Add("_level");
		needFields.Add("_ownedHouses.newestRoomBeautyValue");
		needFields.Add("_ownedHouses.newestHouseId");
		needFields.Add("_ownedHouses.newestRoomId");

		Singleton<FennoDorNetwork>.Instance.GetUserBriefs(IdType.FACEBOOKID, friendFbIds, needFields, (bool success, Dictionary<string, ZJson.UserBrief> resp) => {
			if (!success) {
				if (callback != null) {
					callback.Invoke(false);
				}
				return;
			}

			// Starts from an empty string, which is returned when GetField does not replace it.
			Func<JSONObject, string, string> getString = delegate(JSONObject json, string key) {
				string v = string.Empty;
				json.GetField(ref v, key);
				return v;
			};

			// Accepts numbers given either as strings or as numbers. It returns -1 if the value is
			// missing, cannot be parsed, or is another type. Example: "12" gives 12, "abc" gives
			// -1.
			Func<JSONObject, string, int> getInt = delegate(JSONObject json, string key) {
				int v = -1;
				JSONObject field = json.GetField(key);
				if (field != null && field.IsString) {
					string vs = string.Empty;
					json.GetField(ref vs, key);
					if (!int.TryParse(vs, out v)) {
						v = -1;
					}
				} else if (field != null && field.IsNumber) {
					json.GetField(ref v, key);
				}
				return v;
			};

			// Caps the friend's id at the Id of the last entry in the local player's own sorted
			// list. Example: friend's newest house 7, last local entry 5, result 5.
			Func<int, int> adjustHouseId = delegate(int newestHouseId) {
				var entries = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.sortedEntries;
				return UE.Mathf.Min(newestHouseId, entries[entries.Count - 1].Id);
			};
			Func<int, int> adjustRoomId = delegate(int newestRoomId) {
				var entries = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.sortedRoomEntries;
				return UE.Mathf.Min(newestRoomId, entries[entries.Count - 1].Id);
			};

			List<string> sendHeartFbUserIds = new List<string>();
			foreach (KeyValuePair<string, ZJson.UserBrief> kv in resp) {
				JSONObject json = kv.Value.Data;
				string userId = getString(json, "_userId");
				string facebookId = getString(json, "_facebookId");
				string userName = getString(json, "_userName");
				int level = getInt(json, "_level");
				int newestRoomBeautyValue = getInt(json, "_ownedHouses.newestRoomBeautyValue");
				int newestHouseId = getInt(json, "_ownedHouses.newestHouseId");
				int newestRoomId = getInt(json, "_ownedHouses.newestRoomId");

				// Matches on the returned Facebook id and falls back to the response key. Briefs
				// that match no friend are skipped.
				var friend = m_activeFriends.getFriend(facebookId);
				if (friend == null) {
					friend = m_activeFriends.getFriend(kv.Key);
					if (friend == null) {
						continue;
					}
				}
				friend.gameUserName = userName;
				friend.gameUserId = userId;
				friend.level = level;
				friend.newestRoomBeautyValue = newestRoomBeautyValue;
				friend.newestHouseId = adjustHouseId(newestHouseId);
				friend.newestRoomId = adjustRoomId(newestRoomId);
				// Hearts that SendHeartToFriend deferred for lack of a game user id are sent here.
				// The flag is cleared so each deferred heart goes out once.
				if (friend.shouldSendMeHeart) {
					friend.shouldSendMeHeart = false;
					sendHeartFbUserIds.Add(userId);
				}
			}

			if (sendHeartFbUserIds.Count > 0) {
				GetEventComp().Send(GameEvents.MailSendEnergy.Create(sendHeartFbUserIds));
			}

			m_activeFriends.fetch();
			// Copying into the saved list and calling back both go through the main-thread runner.
			Singleton<ZMainThreadRunner>.Instance.CallInMainThread(() => {
				m_serializedFriends.copyFrom(m_activeFriends);
				if (callback != null) {
					callback.Invoke(true);
				}
			});
		});
	}

	/// <summary>
	/// With a null callback there is no one to answer, so it returns without checking.
	/// </summary>
	void CanSendHeartToFriend(string fbUserId, Action<bool> callback) {
		if (callback == null) {
			return;
		}
		callback.Invoke(m_checkSendHeart.canSendHeart(fbUserId, MAX_TIMES_TO_SEND_HEART_PER_DAY));
	}

	/// <summary>
	/// A send is counted against the friend's social id even when delivery is deferred. Friends
	/// with no game user id yet are flagged for the next profile pass. The rest are batched into
	/// one MailSendEnergy event.
	/// </summary>
	void SendHeartToFriend(List<ZSocial.FriendInfo> friends) {
		List<string> friendGameUserIds = new List<string>();
		foreach (ZSocial.FriendInfo friend in friends) {
			m_checkSendHeart.sendHeart(friend.id);
			if (string.IsNullOrEmpty(friend.gameUserId)) {
				friend.shouldSendMeHeart = true;
			} else {
				friendGameUserIds.Add(friend.gameUserId);
			}
		}

		if (friendGameUserIds.Count > 0) {
			GetEventComp().Send(GameEvents.MailSendEnergy.Create(friendGameUserIds));
		}
	}

	private bool isLoginning;

	/// <summary>
	/// Reports false if not logged in, and true without fetching again once the list is already
	/// defined. On a successful fetch it fills the active list, marks it defined and tells
	/// listeners the Friends property changed.
	/// </summary>
	private void FetchFriendsInfo(Action<bool> onFriendsFetched)
	{
		if (!Singleton<ZSocialManagerFB>.Instance.IsLoggedIn()) {
			if (onFriendsFetched != null) {
				onFriendsFetched.Invoke(false);
			}
			return;
		}

		if (_friendsPropDefined) {
			if (onFriendsFetched != null) {
				onFriendsFetched.Invoke(true);
			}
			return ;
		}

		Singleton<ZSocialManagerFB>.Instance.FetchFriendsInfo((ZSocial.ActionResult ret, List<ZSocial.FriendInfo> flist) => {
			if (ret == ZSocial.ActionResult.Success) {
				_friendsPropDefined = true;

				m_activeFriends.populateFriends(flist);
				GetEventComp().NotifyProperty<SocialProps.Friends>();
			}

			if (onFriendsFetched != null) {
				onFriendsFetched.Invoke(ret == ZSocial.ActionResult.Success);
			}
		});
	}

	private bool _friendsPropDefined = false;

	private bool _isFetchingFriendsInfo = false;
	private void TryStartFetchFriendsInfo()
	{
		if (!_isFetchingFriendsInfo) {
			_isFetchingFriendsInfo = true;
			StartFetchFriendsInfo();
		}
	}

	/// <summary>
	/// Runs the friends loop in two steps. While the list is not defined, it fetches it: on success
	/// it goes straight to the next step, on failure it retries after 10 seconds. Once the list is
	/// defined, it enriches it with profile data and retries after 10 seconds on failure. The loop
	/// ends, clearing _isFetchingFriendsInfo, when enrichment succeeds or the active list is
	/// already marked fetched. Example: logged out, so every 10 seconds FetchFriendsInfo reports
	/// false until a login.
	/// </summary>
	private void StartFetchFriendsInfo()
	{
		if (m_activeFriends.fetched) {
			_isFetchingFriendsInfo = false;
			return ;
		}

		if (_friendsPropDefined) {
			SetFriendsInfoRelatedToUserData((bool beSet) => {
				if (beSet == false) {
					this.Delay(10, () => {
						StartFetchFriendsInfo();
					});
				} else {
					_isFetchingFriendsInfo = false;
				}
			});
		} else {
			FetchFriendsInfo((bool fetched) => {
				if (fetched) {
					StartFetchFriendsInfo();
				} else {
					this.Delay(10, () => {
						StartFetchFriendsInfo();
					});
				}
			});
		}
	}

	/// <summary>
	/// Changes only the saved list, not the active one.
	/// </summary>
	private void UpdateSerializedFriends(ZSocial.FriendInfo friendInfo)
	{
		m_serializedFriends.updateFriendInfo(friendInfo);
	}
}
