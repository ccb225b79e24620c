/*
 * Declares the game's event payload types and FennoDorLogic, a logic component that listens for
 * them to set the frame rate, show quit, update, offline and account-conflict dialogs, and detect
 * the daily refresh boundary. Events carry data in public fields that static Create helpers fill.
 * The listeners are attached in registerEvents. After each LoginFinished, a one-second timer keeps
 * polling for a day change so NormalDayRefresh can be sent during a session.
 */
using UnityEngine;
using GameEvents;


namespace GameEvents {
public class ShowUserConflict : FennoDorEventBase<ShowUserConflict> {
}

public class NormalDayRefresh : FennoDorEventBase<NormalDayRefresh> {
}

public class NormalDayNotRefreshWhenLogin : FennoDorEventBase<NormalDayNotRefreshWhenLogin> {
}
	
public class ProcessConflict: FennoDorEventBase<ProcessConflict> {}

public class StartLogin: FennoDorEventBase<StartLogin> {
	public string facebookId;
	public string clientId;
	/// <summary>
	/// Wraps the base Create and fills both ids; the client id comes first in the argument order,
	/// then the Facebook id.
	/// </summary>
	static public StartLogin CreateWithCustomIds(string cid, string fbid) {
		var ret = StartLogin.Create();
		ret.clientId = cid;
		ret.facebookId = fbid;
		return ret;
	}
}

public class CheckUserOffline : FennoDorEventBase<CheckUserOffline> {
	public System.
	Action<bool> callback;
	public static CheckUserOffline Create(System.Action<bool> callback) {
		var e = CheckUserOffline.Create();
		e.callback = callback;
		return e;
	}
}

public class GameAskForQuit: FennoDorEventBase<GameAskForQuit> {}

public class GameQuit: FennoDorEventBase<GameQuit> {}

public class GameVersionUpdate: FennoDorEventBase<GameVersionUpdate> {
	public bool force;
	
	static public GameVersionUpdate Create(bool force) {
		var evt = FennoDorEventBase<GameVersionUpdate>.Create();
		evt.force = force;
		return evt;
	}
}
} // GameEvents


namespace ZSettingEvents {
public class HighQualityEnabled: FennoDorEventBase<HighQualityEnabled> {
	public bool enabled;
	
	public static HighQualityEnabled Create(bool enabled) {
		var ret = FennoDorEventBase<HighQualityEnabled>.Create();
		ret.enabled = enabled;
		return ret;
	}
}
}

public class FennoDorLogic : ZLogicBase {
	ElsaDex.LoopedCallback _updatePerSecHdl = null;

	override protected void registerEvents() {
		var ec = GetEventComp();
		ec.Listen<GameEvents.GameToHome>(
				(GameEvents.GameToHome evt) => {
			// Unity only honours targetFrameRate while vSyncCount is 0. Returning home or exiting
			// a game drops to 30 fps, and starting a game or challenge below raises it to 60.
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 30;
		});

		ec.Listen<GameEvents.ExitGame>(
				(GameEvents.ExitGame evt) => {
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 30;
		});

		ec.Listen<GameEvents.EraseStartGame>(
				(GameEvents.EraseStartGame evt) => {
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 60;
		});

		ec.Listen<GameEvents.EraseStartChallenge>(
				(GameEvents.EraseStartChallenge evt) => {
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 60;
		});

		ec.Listen<GameEvents.GameAskForQuit> ((GameEvents.GameAskForQuit evt) => {
			ZUIManager.Instance.PushDialog("Main_Android_Quit_Dialog", null);
		});

		ec.Listen<GameEvents.GameQuit> ((GameEvents.GameQuit evt) => {
			// Calling the notification logic's pause handler before quitting makes it schedule
			// local notifications, just as it does when the app is backgrounded.
			ZNotificationLogic logic = Singleton<FennoDorRuntime>.Instance.GetLogic<ZNotificationLogic>();
			if (logic != null) {
				logic.OnApplicationPause(true);
			}
			Application.Quit();
		});

		ec.Listen<GameEvents.GameVersionUpdate>(
				(GameEvents.GameVersionUpdate evt) => {
			// A forced update shows its dialog on every event; a recommended one is throttled by
			// the saved timestamp below.
			var key = evt.force ? "Main_Compel_Update_Dialog" : "Main_Recommend_Update_Dialog";
			if (!evt.force) {
				// With no saved time the default is DateTime.MinValue, so the first recommendation
				// is shown. Example: with an interval of 86400 and the last showing 10 hours ago,
				// seconds is 36000, which is not above 86400, so nothing is shown. The timestamp
				// is saved only when the dialog will appear.
				var lastTime = ZTimeUtils.LoadDateTime("last.rec.update.time", System.DateTime.MinValue);
				var currTime = System.DateTime.Now;
				var interval = ZTableManager.Instance.GetGameConfigByID(1).RecommendUpdateGuide;
				var seconds = (currTime - lastTime).TotalSeconds;
				if (seconds > interval) {
					ZTimeUtils.SaveDateTime("last.rec.update.time", currTime);
				} else {
					return;
				}
			}
			
			ZUIManager.Instance.LoadPrefabToFront("Dialogs/" + key);
		});

		// Unlike the handlers above, this one leaves vSyncCount unchanged.
		ec.Listen<ZSettingEvents.HighQualityEnabled>((ZSettingEvents.HighQualityEnabled evt) => {
			if (evt.enabled) {
				Application.targetFrameRate = 60;
			} else {
				Application.targetFrameRate = 30;
			}
			Debug.Log(string.Format("[ Game Quality ]: frameRate={0}", Application.targetFrameRate));
		});

		ec.Listen<GameEvents.CheckUserOffline>((GameEvents.CheckUserOffline evt) => {
			// When logged in, the reply is true at once. Otherwise the reply false is deferred
			// until the no-network dialog's only button is pressed.
			if (Singleton<FennoDorRuntime>.Instance.hasLoggedIn) {
				evt.callback(true);
			} else {
				var dialog = ZCommonMessageDialog.Show(false, (int ret) => {
					evt.callback(false);
				});
				dialog.titleBar.SetActive(false);
				ZLocalizeLabel.SetText(dialog.messageLabel, "TID_UI_NO_NETWORK_SYSTEM_DESC");
				ZLocalizeLabel.SetText(dialog.buttonOneLabel, "TID_UI_CONFIRM");
			}
		});

		ec.Listen<GameEvents.ShowUserConflict>((GameEvents.ShowUserConflict evt) => {
			// Dialogs above level 1 are closed and the back key is disabled, so the reconnect
			// button is the only way out. That button sends ProcessConflict and then StartLogin,
			// in that order.
			ZUIManager.Instance.ClearDialogsTillLevel(1);
			var dialog = ZCommonMessageDialog.Show(false, (int ret) => {
				GetEventComp().Send(FennoDorEventBase<GameEvents.ProcessConflict>.Create());
				GetEventComp().Send(FennoDorEventBase<GameEvents.StartLogin>.Create());
			});
			dialog.titleBar.SetActive(false);
			dialog.DisableBackKey();
			ZLocalizeLabel.SetText(dialog.messageLabel, "TID_UI_OTHER_LOGIN");
			ZLocalizeLabel.SetText(dialog.buttonOneLabel, "TID_UI_RECONNECT");
		});
	


		
		ec.Listen<GameEvents.LoginFinished>(
				(GameEvents.LoginFinished evt) => {
			// Stopping the previous timer keeps repeated logins from running several per-second
			// checks at once.
			if (_updatePerSecHdl != null) {
				_updatePerSecHdl.Stop();
			}
			
			// The first check after login chooses between two events, so listeners learn whether
			// the day rolled over while logged out. The timer afterwards sends NormalDayRefresh
			// only when a new day is detected.
			if (RefreshNormalDayChange()) {
				ec.Send(GameEvents.NormalDayRefresh.Create());
			} else {
				ec.Send(GameEvents.NormalDayNotRefreshWhenLogin.Create());
			}
			_updatePerSecHdl = GameUtils.ScheduleTimedCallback(gameObject, 1f,
					() => {
						if (RefreshNormalDayChange()) {
							ec.Send(GameEvents.NormalDayRefresh.Create());		
						}
						return false;
					});
		});
	}

	bool RefreshNormalDayChange() {
		// Both values are date integers. Writing the current one back means only the first call
		// after a boundary returns true, so NormalDayRefresh is sent once per change.
		var lastDateInt = Singleton<FennoDorRuntime>.Instance.userData.lastRefreshNormalTime;
		var curDateInt = ZTimeUtils.TimeToDateInt(ZTimeUtils.GetNormalRefreshTime());
		if (lastDateInt != curDateInt) {
			Singleton<FennoDorRuntime>.Instance.userData.lastRefreshNormalTime = curDateInt; 
			return true;
		} else {
			return false;
		}
        
	}
    
	void Update() {
		// Unity reports the Android back key as Escape. It is passed to the UI manager except
		// while the intro runs.
		if (Singleton<FennoDorRuntime>.Instance.IsIntroRunning() == false && Input.GetKeyDown(KeyCode.Escape)) {
			Singleton<ZUIManager>.Instance.OnBackKey();
		}
	}

}
