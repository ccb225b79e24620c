/*
 * Builds an in-game debug panel. The static Load places the dialog prefab under the UI manager's
 * root canvas. Awake fills a key/value dictionary with build, server, user and runtime details,
 * renders it into logLabel, subscribes to debug events and to Unity log messages, and creates one
 * cloned button or input field per debug action. The dictionary is the shared state behind the log
 * text: each writer (event listeners, Update polling, the exception hook) changes an entry and
 * then calls UpdateDict to rebuild the whole label. Update polls only while the panel is shown,
 * and OnShow toggles the panel and refreshes the separate UI-history text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class ZCommonDebugDialog : ZComponentBase
{
	/// <summary>
	/// Root of the toggleable panel: hidden in Awake, flipped by OnShow, forced visible by
	/// HandleException, and its activeSelf gates all polling in Update.
	/// </summary>
	public GameObject panel;
	public GameObject scrollInfo;
	/// <summary>
	/// Awake enables scrollInfo and disables this view, so the info view is the one visible at
	/// start.
	/// </summary>
	public GameObject scrollLog;
	public Text logLabel;
	public Text systemLogLabel;
	/// <summary>
	/// This template becomes the first, clear-the-log button itself, and every AddButton call
	/// clones it into the same parent.
	/// </summary>
	public Button buttonTemplate;
	/// <summary>
	/// Cloned by AddInputField in the same way; the template itself gets no listener.
	/// </summary>
	public InputField iptTemplate;
	public GameObject uiInfoPanel;
	public Text uiInfoText;

	private bool fadeIn;

	/// <summary>
	/// Source of logLabel's text; keys are display labels such as "env" or "memory", values are
	/// shown verbatim. Awake uses Add once per key, while every later writer uses the indexer,
	/// which inserts or overwrites.
	/// </summary>
	Dictionary<string, string> _logDict = new Dictionary<string, string> ();
	/// <summary>
	/// Reused by UpdateDict for each rebuild of the log text, to avoid allocating a new builder per
	/// refresh.
	/// </summary>
	StringBuilder _strBuf = new StringBuilder ();
	/// <summary>
	/// Push/pop history of dialogs, appended by the DebugUIInfo listener; nothing in this class
	/// trims it.
	/// </summary>
	StringBuilder _strUIHistory = new StringBuilder ();
	StringBuilder _strUIInfoBuf = new StringBuilder ();

	// Load it and add to dialglog stack
	public static void Load ()
	{
		// The root canvas is found by walking up from the UI manager's transform; without one,
		// nothing is loaded.
		Canvas rootCanvas = Singleton<ZUIManager>.Instance.transform.FindParentType<Canvas> ();
		if (rootCanvas == null) {
			return;
		}

		// The prefab is loaded from a Resources folder path; if it is absent the call returns
		// silently and no dialog appears.
		var prefab = Resources.Load<GameObject> ("Dialogs/Common_Debug_Dialog");
		if (prefab == null) {
			return;
		}

		var go = (GameObject)Instantiate (prefab);
		go.SetActive (true);
		// Passing false keeps the prefab's local position, rotation and scale instead of
		// preserving its world transform under the new parent.
		go.transform.SetParent (rootCanvas.transform, false);
	}

	/// <summary>
	/// Rebuilds the whole log text from _logDict, one "key: value" line per entry in the
	/// dictionary's enumeration order. For example, entries memory=512 and lang=en produce "memory:
	/// 512\nlang: en\n".
	/// </summary>
	void UpdateDict()
	{
		// Setting Length to 0 empties the reused builder, so text from the previous rebuild is not
		// repeated.
		_strBuf.Length = 0;
		var iter = _logDict.GetEnumerator ();
		while (iter.MoveNext ()) {
			_strBuf.Append (iter.Current.Key);
			_strBuf.Append(": ");
			_strBuf.Append (iter.Current.Value);
			_strBuf.Append ("\n");
		}
		logLabel.text = _strBuf.ToString ();
	}

	void Awake ()
	{
		scrollInfo.SetActive (true);
		scrollLog.SetActive (false);
		panel.SetActive (false);

		// Each key below is added exactly once, because Dictionary.Add throws on a duplicate key;
		// later updates go through the indexer.
		_logDict.Add ("env", FennoDorConfig.BuildEnv + ":" + FennoDorConfig.BuildNumber);
		_logDict.Add ("native ver", 11.ToString ());
		_logDict.Add ("server", FennoDorConfig.MainServer);
		_logDict.Add ("user id", Singleton<FennoDorRuntime>.Instance.userData.GetUserId ());
		_logDict.Add ("last dlg", Singleton<ZUIManager>.Instance.lastTimePushDialogName);
		_logDict.Add ("ab test", Singleton<FennoDorRuntime>.Instance.currentABTestGroup.ToString ());
		_logDict.Add ("memory", ZPlatformUtils.Instance.GetTotalMemory ().ToString());
		_logDict.Add ("max texture size", SystemInfo.maxTextureSize.ToString());

		// When no story logic exists the key is still added with an empty value, so Update's
		// TryGetValue finds it and can fill it in once the logic appears.
		if (Singleton<FennoDorRuntime>.Instance.GetLogic<ZStoryLogic> () != null) {
			_logDict.Add ("story id", Singleton<FennoDorRuntime>.Instance.GetLogic<ZStoryLogic> ().CurrentStoryId ());
		} else {
			_logDict.Add ("story id", string.Empty);
		}

		if (Singleton<ZIntroManager>.Instance != null) {
			_logDict.Add ("fte id", Singleton<ZIntroManager>.Instance.CurrentStepId);
		} else {
			_logDict.Add ("fte id", string.Empty);
		}

		// Unlike "story id" and "fte id", "Res Ver" is only present when a resource record exists,
		// and Update never adds it later.
		if (SingletonNew<ZResourceManagerEx>.Instance.ResourceRecord != null) {
			_logDict.Add("Res Ver", SingletonNew<ZResourceManagerEx>.Instance.ResourceRecord.Version.ToString());
		}

		// Renders the initial entries before any event or poll changes them.
		UpdateDict ();

		FennoDorEventComponent comp = GetEventComp ();
		// Pop entries get two spaces after "(Pop)" so their names line up with the "(Push) "
		// entries. Other modes append nothing, yet the info text is still rebuilt.
		comp.Listen<DebugEvents.DebugUIInfo> (evt => {
			if (evt.uiInfoMode == DebugEvents.UIINFO_MODE.pushDlg)
			{
				_strUIHistory.Append("(Push) ");
				_strUIHistory.Append(evt.name + "\n");
			}
			else if (evt.uiInfoMode == DebugEvents.UIINFO_MODE.popDlg)
			{
				_strUIHistory.Append("(Pop)  ");
				_strUIHistory.Append(evt.name + "\n");
			}

			UpdateUIInfoDebug();
		});

		// Lets any code put an arbitrary key/value pair on the panel; an existing key is
		// overwritten rather than duplicated.
		comp.Listen<GameEvents.DebugSetValue> (evt => {
			_logDict[evt.key] = evt.value;
			UpdateDict();
		});

		comp.Listen<ZSettingEvents.CurrentLanguage> (evt => {
			_logDict["lang"] = evt.lang;
			UpdateDict();
		});

		// Admin command responses are stored under the command string as key, so repeating a
		// command replaces its earlier response.
		comp.Listen<GameEvents.DebugAdminResponce> (evt => {
			_logDict[evt.cmd] = evt.resp;
			UpdateDict();
		});

		SetupButtons ();

		// Routes every Unity log message into HandleException, which reacts only to exceptions.
		Application.logMessageReceived += HandleException;
	}

	private void Update()
	{
		// Polling is skipped while the panel is hidden, so the values shown can be stale until the
		// panel is opened.
		if (!panel.gameObject.activeSelf) {
			return;
		}

		// 检查最新元素
		string val;
		// Each check below needs its key to already exist. After the clear button empties the
		// dictionary, none of these entries is refreshed again.
		if (_logDict.TryGetValue ("last dlg", out val)) {
			var newVal = Singleton<ZUIManager>.Instance.lastTimePushDialogName;
			if (val != newVal ) {
				_logDict["last dlg"] = newVal;
				UpdateDict ();
			}
		}

		string sVal = Singleton<FennoDorRuntime>.Instance.currentABTestGroup.ToString ();
		string newSVal;
		// TryGetValue replaces sVal with the stored text, so the comparison is between the stored
		// value and a fresh read; the label is rebuilt only when they differ.
		if (_logDict.TryGetValue ("ab test", out sVal)) {
			newSVal = Singleton<FennoDorRuntime>.Instance.currentABTestGroup.ToString ();
			if (sVal != newSVal) {
				_logDict["ab test"] = newSVal;
				UpdateDict ();
			}
		}

		string lVal = ZPlatformUtils.Instance.GetTotalMemory ().ToString ();
		string newLVal;
		if (_logDict.TryGetValue ("memory", out lVal)) {
			newLVal = ZPlatformUtils.Instance.GetTotalMemory ().ToString ();
			if (lVal != newLVal) {
				_logDict["memory"] = newLVal;
				UpdateDict ();
			}
		}

		// Unlike the checks above, story id and fte id are written and re-rendered on every frame
		// their source exists, even when the value is unchanged.
		if (_logDict.TryGetValue ("story id", out val)) {
			if (Singleton<FennoDorRuntime>.Instance.GetLogic<ZStoryLogic> () != null) {
				val = Singleton<FennoDorRuntime>.Instance.GetLogic<ZStoryLogic> ().CurrentStoryId ();
				_logDict["story id"] = val;
				UpdateDict ();
			}
		}

		if (_logDict.TryGetValue ("fte id", out val)) {
			if (Singleton<ZIntroManager>.Instance != null) {
				val = Singleton<ZIntroManager>.Instance.CurrentStepId;
				_logDict["fte id"] = val;
				UpdateDict ();
			}
		}
	}

	/// <summary>
	/// Only LogType.Exception is handled; errors, warnings and asserts are ignored. The message and
	/// stack trace are joined by a newline and stored under "error", so only the latest exception
	/// is kept. The panel is then forced open even if it was hidden.
	/// </summary>
	private void HandleException(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception) {
			StringBuilder errorStr = new StringBuilder (condition);
			errorStr.Append ('\n');
			errorStr.Append (stackTrace);
			_logDict ["error"] = errorStr.ToString ();
			UpdateDict ();
			panel.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Finds the first Text found by a recursive search under the button and uses it as the label.
	/// The callback is added, not swapped, so calling this twice on one button gives two listeners.
	/// </summary>
	private void SetButton(Button button, string text, UnityEngine.Events.UnityAction callback)
	{
		var lbl = button.transform.FindChildTypeRecursive<Text> ();
		lbl.text = text;
		button.onClick.AddListener (callback);
	}

	private void SetInputField(InputField ipt, UnityEngine.Events.UnityAction<string> callback)
	{
		// The callback fires on onEndEdit, which gives it the field's final text once editing
		// ends.
		ipt.onEndEdit.AddListener (callback);
	}

	/// <summary>
	/// The clone is parented beside the template with worldPositionStays false. SetParent makes it
	/// the last child, so buttons appear in the order these calls are made.
	/// </summary>
	private void AddButton(string text, UnityEngine.Events.UnityAction callback)
	{
		var newButton = (Instantiate (buttonTemplate.gameObject) as GameObject);
		newButton.transform.SetParent (buttonTemplate.transform.parent.transform, false);
		SetButton (newButton.GetComponent<Button>(), text, callback);
	}

	/// <summary>
	/// Input fields are cloned the same way. Each one is created just before the button that reads
	/// its value, so the field sits directly ahead of that button.
	/// </summary>
	private void AddInputField(UnityEngine.Events.UnityAction<string> callback)
	{
		var newField = (Instantiate (iptTemplate.gameObject) as GameObject);
		newField.transform.SetParent (iptTemplate.transform.parent.transform, false);
		SetInputField (newField.GetComponent<InputField> (), callback);
	}

	private void SetupButtons()
	{
		// The template button is relabelled and reused as the clear action. It empties the
		// dictionary and blanks the label directly, which gives the same result as calling
		// UpdateDict on an empty dictionary.
		SetButton (buttonTemplate, "清除", () => {
			_logDict.Clear();
			logLabel.text = string.Empty;
		});

		// evtComp and data are captured once here and shared by the button closures below.
		FennoDorEventComponent evtComp = GetEventComp ();
		ZUserData data = Singleton<FennoDorRuntime>.Instance.userData;

		AddButton ("Test", () => {
			Singleton<FennoDorRuntime>.Instance.userData.currentLevelChestId = 40;
		});

		AddButton ("加能量", () => {
			// Energy is added one at a time and only while it is below the max from game config id
			// 1; at or above the max the click does nothing.
			if (data.energyData.curValue < ZTableManager.Instance.GetGameConfigByID (1).MaxEnergy) {
				evtComp.Send (GameEvents.UserAddItemWithAnim.Create (ZUserData.ItemType.ENERGY, 1, "tool", Vector3.zero));
			}
		});

		AddButton ("减能量", () => {
			data.energyData.DecreaseEnergy(1);
		});

		AddButton ("加金币", () => {
			evtComp.Send (GameEvents.UserAddItemWithAnim.Create (ZUserData.ItemType.COIN, 100000, "tool", Vector3.zero));
		});

		AddButton ("减金币", () => {
			evtComp.Send (GameEvents.UserAddItemWithAnim.Create (ZUserData.ItemType.COIN, -100000, "tool", Vector3.zero));
		});

		AddButton ("加钻石", () => {
			evtComp.Send (GameEvents.UserAddItemWithAnim.Create (ZUserData.ItemType.GEM, 10000, "tool", Vector3.zero));
		});

		AddButton ("减钻石", () => {
			evtComp.Send (GameEvents.UserAddItemWithAnim.Create (ZUserData.ItemType.GEM, -10000, "tool", Vector3.zero));
		});

		AddButton ("加Ticket", () => {
			evtComp.Send (GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.TICKET, 10000, "tool", Vector3.zero));
		});

		AddButton ("减Ticket", () => {
			evtComp.Send (GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.TICKET, -10000, "tool", Vector3.zero));
		});

		AddButton ("加等级", () => {
			evtComp.Send (GameEvents.ChangeUserLevel.Create (1, "tool"));
		});

		AddButton ("减等级", () => {
			evtComp.Send (GameEvents.ChangeUserLevel.Create (-1, "tool"));
		});

		AddButton ("金币钻石清0", () => {
			// Each balance is zeroed by applying its own negation, e.g. 250 coins becomes a
			// ModifyCoins(-250) call.
			long currentCoin = Singleton<FennoDorRuntime>.Instance.userData.GetCoins ();
			long currentGem = Singleton<FennoDorRuntime>.Instance.userData.GetGems ();
			Singleton<FennoDorRuntime>.Instance.userData.ModifyCoins (-currentCoin);
			Singleton<FennoDorRuntime>.Instance.userData.ModifyGems (-currentGem);
		});

		AddButton ("清空三消道具", () => {
			TaldaVel.ZM3UserData m3Data = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
			m3Data.ClearBoosters ();
		});

		AddButton ("恢复能量数据", () => {
			Singleton<FennoDorRuntime>.Instance.userData.energyData.StuffUpEnergy();
		});

		// These three buttons differ only in the amount passed: 5, 60 and 600.
		AddButton ("加5秒无限能量", () => {
			Singleton<FennoDorRuntime>.Instance.GetLogic<ZUserDataLogic> ().AddUnlimitedEnergyTime (5);
		});
		AddButton ("加1分钟无限能量", () => {
			Singleton<FennoDorRuntime>.Instance.GetLogic<ZUserDataLogic> ().AddUnlimitedEnergyTime (60);
		});
		AddButton ("加10分钟无限能量", () => {
			Singleton<FennoDorRuntime>.Instance.GetLogic<ZUserDataLogic> ().AddUnlimitedEnergyTime (600);
		});
		AddButton ("模拟Gen2Coin操作", () => {
			// The callback receives the result of the check-and-cost request for 1100 coins and
			// only logs which branch was taken.
			GameEvents.UserCheckAndCostItem evt = GameEvents.UserCheckAndCostItem.Create (ZUserData.ItemType.COIN, 1100, (b) => {
				if (b) {
					Debug.Log ("测试 钱够了");
				} else {
					Debug.Log ("测试 钱不够");
				}
			});
			Singleton<ZEventManager>.Instance.Send (evt);
		});

		AddButton ("清空房屋数据", () => {
			evtComp.Send (GameEvents.ClearCurrentRoomData.Create ());
		});
			
		// The closure keeps the last text entered in the preceding field, and the next button
		// reads it. Convert.ToInt32 throws FormatException on non-numeric text, including the
		// initial empty string.
		var taskId = string.Empty;
		AddInputField ((tId) => {
			taskId = tId;
		});
		AddButton ("任务进度+1", () => {
			Debug.LogWarning ("Task " + taskId);
			evtComp.Send (GameEvents.DailyTaskProgressAdded.Create (Convert.ToInt32(taskId), 1));
		});

		var level = string.Empty;
		AddInputField ((lv) => {
			level = lv;
		});

		AddButton ("设置当前等级", () => {
			Singleton<FennoDorRuntime>.Instance.userData.SetLevel (Convert.ToInt32(level));
			// The finished level is set to one below the entered level; for input "5", the level
			// becomes 5 and the finished level 4.
			Singleton<FennoDorRuntime>.Instance.userData.SetFinishedLevel (Convert.ToInt32(Convert.ToInt32 (level) - 1));

		});

		AddButton ("体力全满道具+1", () => {
			Singleton<FennoDorRuntime>.Instance.userData.m3UserData.AddBoosterCount ("fill_energy", 1);
		});

		AddButton ("加一天normal", () => {
			// The day offset is stored in PlayerPrefs and grows by one per click (stored 2 becomes
			// 3), then an event announces the change.
			int normalTimeAddDay = PlayerPrefs.GetInt (ZTimeUtils.KEY_NORMAL_TIME_OFFSET_DAY, 0);
			normalTimeAddDay++;
			PlayerPrefs.SetInt (ZTimeUtils.KEY_NORMAL_TIME_OFFSET_DAY, normalTimeAddDay);
			evtComp.Send (GameEvents.DebugNormalTimeUpdated.Create ());
		});

		AddButton ("清除本地时间检查", () => {
			ZTimeUtils.ClearLocalTimeOffsetCache ();
		});

		AddButton ("重置改名次数", () => {
			Singleton<FennoDorRuntime>.Instance.userData.nameChangedTimes = 0;
		});

		AddButton ("7days清除", () => {
			Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData.Reset ();
		});
			
		AddButton ("下一天", () => {
			// Resets the normal-time refresh stamp and two popup date keys to 0.
			Singleton<FennoDorRuntime>.Instance.userData.lastRefreshNormalTime = 0;
			PlayerPrefs.SetInt ("beginner_pack_pop_date", 0);
			PlayerPrefs.SetInt ("seven_days_pop_date", 0);
		});
			
		AddButton ("测试notify", () => {
			Singleton<FennoDorRuntime>.Instance.GetLogic<ZNotificationLogic> ().OnApplicationPause (true);
		});
		
		AddButton ("屏蔽引导剧情", () => {
			Singleton<FennoDorRuntime>.Instance.userData.DebugSetAllFTEData ();
			Singleton<FennoDorRuntime>.Instance.userData.DebugSetAllStoryPassed ();
			evtComp.Send (GameEvents.FteForceFinishAll.Create ());
			evtComp.Send (GameEvents.StoryForceFinishAll.Create ());
			// Ends by calling OnShow, which toggles the panel; since the click comes from the open
			// panel, this closes it.
			OnShow ();
		});
		AddButton ("加载所有引导", () => {
			Singleton<FennoDorRuntime>.Instance.GetLogic<ZIntroLogic> ().ForceLoadAllIntros ();
		});
		AddButton ("清除引导和剧情数据", () => {
			Singleton<FennoDorRuntime>.Instance.userData.SwapStoryAndFTEData();
		});
		AddButton ("最后一步", () => {
			evtComp.Send (GameEvents.StoryJumpToLastStep.Create ());
		});

		AddButton ("清空等级宝箱", () => {
			// -1 is written as the chest id, and NotifyDataChange is then called so listeners see
			// the change.
			Singleton<FennoDorRuntime>.Instance.userData.currentLevelChestId = -1;
			Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange ();
		});

		AddButton ("打印评分条件信息", () => {
			evtComp.Send (GameEvents.DumpRateInfo.Create ());
		});

		AddButton ("清空日常", () => {
			Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.RefreshDailyTask (true);
			Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange ();
		});

		AddButton ("打印广告信息", () => {
			evtComp.Send (GameEvents.ZGA_DumpAdInfo.Create ());
		});

		AddButton ("+BannerTest", () => {
			evtComp.Send (GameEvents.ZGA_AddTestAdmobBannerAd.Create ());
		});

		AddButton ("清理fb绑定领奖状态", () => {
			Singleton<FennoDorRuntime>.Instance.userData.HasBoundFb = false;
		});

		AddButton ("Save", () => {
			GetEventComp ().Send (GameEvents.DebugSaveData.Create ());
		});

		AddButton ("Load", () => {
			GetEventComp ().Send (GameEvents.DebugLoadData.Create ());
		});

		AddButton ("打开/关闭远征", () => {
			GetEventComp ().Send (GameEvents.ChallengeDebug.Create ());
		});

		AddButton ("发系统邮件", () => {
			ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
			// Sends four mails in sequence: one with three rewards (item ids 1, 2, 3), one with
			// only title params and empty data, and two with a reward of item id 20. Each
			// title_params object holds a "p" array with a single number.
			ZJson.MailContent mail = new ZJson.MailContent {
			    title_id = "system title {0}",
			    title_params = new JSONObject(JSONObject.Type.OBJECT),
			    type = "system",
			    message = "System message",
			};
			JSONObject newParam = JSONObject.Create (JSONObject.Type.ARRAY);
			newParam.Add (1);
			mail.title_params.SetField ("p", newParam);
			mail.data = new ZJson.MailData {
				rewards = new List<ZJson.MailDataReward> {
					new ZJson.MailDataReward {
						itemId = 1,
						itemCount = 100
					},
					new ZJson.MailDataReward {
						itemId = 2,
						itemCount = 200
					},
					new ZJson.MailDataReward {
						itemId = 3,
						itemCount = 300
					}
				}
			};

			evtComp.Send (GameEvents.MailSend.Create (mail, userData.GetUserId()));

            mail = new ZJson.MailContent {
			    title_id = "system title {0}",
			    title_params = new JSONObject(JSONObject.Type.OBJECT),
			    type = "system",
                data = new ZJson.MailData ()
			};
			newParam = JSONObject.Create (JSONObject.Type.ARRAY);
			newParam.Add (2);
			mail.title_params.SetField ("p", newParam);
			evtComp.Send (GameEvents.MailSend.Create (mail, userData.GetUserId()));
		
			// Both delayed fetches in this handler are scheduled from the same click, each with a
			// 1.0 delay, not chained after one another.
			this.Delay (1.0f, () => {
				evtComp.Send (GameEvents.MailFetchFromServer.Create());
			});

			mail = new ZJson.MailContent {
				title = "not exist item text",
				message = "Item id in this mail doesn't exist in item table",
			    type = "system",
				data = new ZJson.MailData {
					rewards = new List<ZJson.MailDataReward> {
						new ZJson.MailDataReward {
							itemId = 20,
							itemCount = 100
						}
					}
				}

			};
			evtComp.Send (GameEvents.MailSend.Create (mail, userData.GetUserId()));

			mail = new ZJson.MailContent {
				title = "furnitue",
				message = "Item id in this mail doesn't exist in item table",
				type = "system",
				data = new ZJson.MailData {
					rewards = new List<ZJson.MailDataReward> {
						new ZJson.MailDataReward {
							itemId = 20,
							itemCount = 100
						}
					}
				}

			};
			evtComp.Send (GameEvents.MailSend.Create (mail, userData.GetUserId()));


			this.Delay (1.0f, () => {
				evtComp.Send (GameEvents.MailFetchFromServer.Create());
			});
		});

		AddButton ("发家具邮件", () => {
			ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
			// The empty MailContent built here is replaced by the next assignment before it is
			// used.
			ZJson.MailContent mail = new ZJson.MailContent ();

			mail = new ZJson.MailContent {
				title = "furnitue",
				message = "furniture 21802",
				type = "system",
				data = new ZJson.MailData {
					rewards = new List<ZJson.MailDataReward> {
						new ZJson.MailDataReward {
							itemId = 21802,
							itemCount = 1
						}
					}
				}

			};
			evtComp.Send (GameEvents.MailSend.Create (mail, userData.GetUserId()));

			this.Delay (1.0f, () => {
				evtComp.Send (GameEvents.MailFetchFromServer.Create());
			});
		});

		AddButton ("发体力邮件", () => {
			ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
			evtComp.Send (GameEvents.MailSendEnergy.Create (new List<string> {userData.GetUserId()}));

			this.Delay (1.0f, () => {
				evtComp.Send (GameEvents.MailFetchFromServer.Create());
			});
		});

		AddButton ("分享给FB好友", () => {
			evtComp.Send (GameEvents.ShareToFbMessenger.Create ());
		});

		AddButton("清空月度签到", () => {
			Singleton<FennoDorRuntime>.Instance.userData.monthlySignInData.ForceRefreshMonth();
			PlayerPrefs.SetInt ("MONTHLY_SIGNIN_POPPED", 0);
		});

		AddButton("一键过关", () => {
			// Nothing happens when there is no erase controller. Otherwise a finish event with
			// true is sent for NORMAL or CHALLENGE mode, and any other mode does nothing.
			TaldaVel.ZEraseMapController eraseMapController = TaldaVel.ZEraseManager.Instance.eraseController;
			if (eraseMapController != null)
			{
				if(eraseMapController.eraseRuntime.gameMode == TaldaVel.FennoDorMode.NORMAL)
				{
					this.GetEventComp().Send(GameEvents.EraseGameFinish.Create(eraseMapController.eraseRuntime,true));
				}
				else if(eraseMapController.eraseRuntime.gameMode == TaldaVel.FennoDorMode.CHALLENGE)
				{
					this.GetEventComp().Send(GameEvents.EraseChallengeFinish.Create(eraseMapController.eraseRuntime,true));
				}
			}

		});
		AddButton("减步数", () => {

			TaldaVel.ZEraseMapController eraseMapController = TaldaVel.ZEraseManager.Instance.eraseController;
			if (eraseMapController != null)
			{
				// Passes 10 to CostMoveOrTime on the current erase runtime.
				eraseMapController.eraseRuntime.CostMoveOrTime (10);
			}

		});

		long coinVal = 0;
		AddInputField ((val) => {
			// Parsing happens when editing ends, so non-numeric text throws inside the input
			// callback rather than on the button click. If nothing is entered, the set button uses
			// 0.
			coinVal = Convert.ToInt64(val);
		});

		AddButton ("设置金币", () => {
			Singleton<FennoDorRuntime>.Instance.userData.SetCoins(coinVal);
		});

		AddButton ("清空拍照教程标记", () => {
			evtComp.Send (GameEvents.ZGTP_ClearFtueShowFlag.Create ());
		});

		AddButton ("完成房间", () => {
			// For every furniture group of the current room's id, the group is unlocked,
			// decorated, and decorated with 1, in that order.
			ZRoomData roomData = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom;
			List<ZTableFurnitureGroup.Entry> furGroups = FennoDorTableTools.GetFurGroupsByRoomId(roomData.id);
			foreach (ZTableFurnitureGroup.Entry furG in furGroups) {
				ZFurnitureGroupData furGroupData = roomData.getFurnitureGroup(furG.Id);
				furGroupData.unlock(true);
				furGroupData.decorate();
				furGroupData.decorateWith(1);
			}
		});

		AddButton ("装修完成", () => {
			evtComp.Send (GameEvents.RoomDecoratedDebug.Create ());
		});

		var delta = string.Empty;
		AddInputField ((inputDelta) => {
			delta = inputDelta;
		});
		AddButton ("任务活跃度", () => {
			// int.Parse throws on empty or non-numeric input. After the activity is added, two
			// refresh events are sent, list first and then activity.
			Singleton<FennoDorRuntime>.Instance.userData.dailyTaskData.AddActivity(int.Parse(delta));
			evtComp.Send (GameEvents.DailyTaskListRefreshAll.Create());
			evtComp.Send (GameEvents.DailyTaskActivityRefreshed.Create());
		});
		var abtestGroup = string.Empty;
		AddInputField ((group) => {
			abtestGroup = group;
		});
		AddButton ("ABTest", () => {
			var groupIndex = Convert.ToInt32 (abtestGroup);
			// The same index is written to both the saved user data and the runtime's current
			// group, so the next Update poll shows it under "ab test".
			Singleton<FennoDorRuntime>.Instance.userData.abTestGroup = groupIndex;
			Singleton<FennoDorRuntime>.Instance.currentABTestGroup = groupIndex;
		});

		var deltaTime = string.Empty;
		AddInputField ((inputDelta) => {
			deltaTime = inputDelta;
		});

		AddButton ("localTimeOffset", () => {
			Debug.Log("localTimeOffset ServerTime:" + ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.ServerTime).ToString("yyyy-MM-dd HH:mm:ss:ff"));
			Debug.Log("localTimeOffset GetSystemUpTime:" + ZTimeUtils.GetSystemUpTime());
			Debug.Log("localTimeOffset GetLocalStableTime:" + ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.GetLocalStableTime()).ToString("yyyy-MM-dd HH:mm:ss:ff"));
			Debug.Log("localTimeOffset StableServerTime:" + ZTimeUtils.TimeStampToLocalTime(ZTimeUtils.StableServerTime).ToString("yyyy-MM-dd HH:mm:ss:ffff"));
			// The four times are always logged; the offset is applied only when the field holds
			// text, and int.Parse throws if that text is not an integer.
			if(!string.IsNullOrEmpty(deltaTime))
			{
				ZTimeUtils.SetDebugServerLocalTimeOffset(int.Parse (deltaTime));
			}
		});

		AddButton ("测试插屏广告", () => {
			GetEventComp ().Send (GameEvents.ZGA_ShowInterstitial.Create ("test", null));
		});

		AddButton ("测试资源下载", () => {
			GetEventComp ().Send (GameEvents.ResourceCheckResourceVersion.Create(0));
		});
		AddButton("打印UpdateInfo优先级", () => {
			GetEventComp().Send(GameEvents.ResourcePrintUpdatePriority.Create());
		});
	}

	/// <summary>
	/// Toggles the panel. The UI info text is rebuilt only when the panel becomes visible, so it
	/// reflects the UI stack at the moment of opening.
	/// </summary>
	public void OnShow()
	{
		bool visible = !panel.gameObject.activeSelf;
		panel.gameObject.SetActive (visible);
		if (visible)
		{
			UpdateUIInfoDebug();
		}
	}
		
	/// <summary>
	/// Handles "client:&lt;option&gt;" strings. Split always returns at least one part, so parts[0]
	/// is safe; "client" alone returns at the length check. Only "client:command" re-renders the
	/// log text, and all other input is ignored.
	/// </summary>
	private void OnClientCmd(string cmd)
	{
		var parts = cmd.Split(':');
		if (parts[0] != "client") {
			return;
		}

		if (parts.Length < 2) {
			return;
		}

		var opt = parts[1];
		switch (opt) {
		case "command":
			UpdateDict ();
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Builds three sections, in order: the accumulated push/pop history, the UI manager's current
	/// stack dump, and the intro state.
	/// </summary>
	private void UpdateUIInfoDebug()
	{
		_strUIInfoBuf.Length = 0;
		_strUIInfoBuf.Append("Histroy UI status ===> \n");
		_strUIInfoBuf.Append(_strUIHistory.ToString());
		_strUIInfoBuf.Append("\n");
		
		string currentUIInfo = Singleton<ZUIManager>.Instance.DumpUIStack();
		_strUIInfoBuf.Append("Current UI Stack ===> \n");
		_strUIInfoBuf.Append(currentUIInfo);
		_strUIInfoBuf.Append("\n");

		_strUIInfoBuf.Append("Intro Status ===> \n");
		
		// Group, step and mask state are read before the running check, but they are printed only
		// while an intro is running.
		int runningGroupId = Singleton<FennoDorRuntime>.Instance.GetIntroRunningGroup();
		string runningSetpName = Singleton<FennoDorRuntime>.Instance.GetIntroRunningStepName();
		bool maskActive = Singleton<FennoDorRuntime>.Instance.IsIntroMaskActive();
		
		if(Singleton<FennoDorRuntime>.Instance.IsIntroRunning())
		{
			_strUIInfoBuf.Append("intro group is : " + runningGroupId + "\n");
			_strUIInfoBuf.Append("intro step is : " + runningSetpName + "\n");
			_strUIInfoBuf.Append("is mask active : " + maskActive + "\n");
		}
		else
		{
			_strUIInfoBuf.Append("There is no intro\n");
		}
		
		uiInfoText.text = _strUIInfoBuf.ToString();
	}
}
