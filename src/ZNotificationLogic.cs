/*
 * Builds and schedules local push notifications for the time the app is in the background, and
 * clears them when it returns. OnApplicationPause(true) rebuilds the list from energy-full,
 * inactive-user, 12:20 and 20:20 batches, generated in that order. Each candidate must pass
 * IsDateTimeApproriate, which also rejects times within ten minutes of an already accepted one, so
 * earlier batches win contested slots. Ids encode the type as type*1000 plus a day index, and fire
 * times are given both as seconds since ZTimeUtils.localStart and as a delay from now. An awake
 * index kept in PlayerPrefs rotates the inactive-user texts across sessions.
 */
using System;
using System.Collections.Generic;
using GameEvents;
using UnityEngine;
using ZSettingEvents;
using System.Text;
using System.Text.RegularExpressions;


public class ZNotificationLogic : ZLogicBase {

	/// <summary>
	/// Enum values double as id blocks through GetSeqId: 0, 1000, 2000 and 3000.
	/// </summary>
	enum NotificationType {
		awakeInactiveUsers,
		energyFull,
		notificationOn1220,
		notificationOn2020,
	}

	private string DEFAULT_ANDROID_TID = "TID_NOTIFICATION_TITLE_ANDROID";
	private const string KEY_AWAKE_INDEX = "znl.awake.index";
	/// <summary>
	/// One reminder per day for this many days, starting three days ahead.
	/// </summary>
	private const int TIMES_OF_NOTIFICATIONS_TO_AWAKE_INACTIVE_USERS = 30;
	private int ANDROID_VERSION_TO_SUPPORT_CUSTOM_TITLE = 7;
	private int ANDROID_VERSION_TO_SUPPORT_EMOJ 		= 6;
	private const int MAX_TIMES_OF_NOTIFICATION_1220 = 4;
	private const int MAX_TIMES_OF_NOTIFICATION_2020 = 3;
	private const int SECONDS_IN_DAY = 86400;

	/// <summary>
	/// An entry is added to both lists for each accepted candidate; the second list is what the
	/// ten-minute spacing check scans.
	/// </summary>
	private List<ZPlatformUtils.sNotification> _notifications = new List<ZPlatformUtils.sNotification>();
	private List<DateTime> _scheduledDateTimes = new List<DateTime>();
	private int _awakeIndex;

	protected override void Awake() {
		base.Awake();
		// Loads the rotation index before any scheduling can read it.
		HandleAwakeIndex();
		ZPlatformUtils.Instance.RequestNotificationAuthorization(null);

	}

	/// <summary>
	/// Returns ANDROID, which is inserted into every localization key built below.
	/// </summary>
	private string platform {
		get {
			string ret = null;
			ret = "ANDROID";
			return ret;
		}
	}

	private EnergyData energyData {
		get {
			return Singleton<FennoDorRuntime>.Instance.userData.energyData;
		}
	}

	override protected void registerEvents() {
		
	}

	#region unity_callbacks

	/// <summary>
	/// Pausing replaces any pending notifications with a freshly computed set. Resuming only clears
	/// them, so none fire while the game is in front. FennoDorLogic also calls this with true
	/// before quitting.
	/// </summary>
	public void OnApplicationPause(bool isPaused) {
		if (isPaused) {
			ZPlatformUtils.Instance.ClearNotifications();
			ScheduleNotifications();
		} else {
			ZPlatformUtils.Instance.ClearNotifications();
		}
	}

	void OnApplicationQuit() {
	}

	#endregion

	private void ScheduleNotifications() {
		// Both lists are reset so spacing checks see only this round's choices.
		_notifications.Clear();
		_scheduledDateTimes.Clear();
		
		ScheduleNotificationsForEnergyFull();
		ScheduleNotificationsForInactiveUsers();
		ScheduleNotificationsFor1220();
		ScheduleNotificationsFor2020();

		if (_notifications.Count > 0) {
			// Logging runs before adjustNotificationId, while each seqId still holds the
			// type-based value that GetNotificationType decodes.
			DumpNotificationInfo();

			adjustNotificationId();
			ZPlatformUtils.Instance.ScheduleNotifications(_notifications);
		}
	}

	private bool IsDateTimeApproriate(DateTime dateTime, ref string reason) {

		// Checks run in order, and the first failure sets reason. Example: a 22:30 slot tomorrow
		// passes the future, spacing and 30-minute checks but fails the 8:00–22:00 window. The
		// bounds are exclusive, so exactly 22:00 also fails.
		if (dateTime <= DateTime.Now) {
			reason = "less than now";
			return false;
		}

		var isIntervalSafe = IsIntervalSafe(dateTime);
		if (!isIntervalSafe) {
			reason = "interval less than 10min";
			return false;
		}

		// GetLastOfflineTime returns the current time, so this requires the slot to be more than
		// 30 minutes away.
		var timeOffsetSuitable = (dateTime - GetLastOfflineTime()).TotalSeconds > 30 * 60;
		if (!timeOffsetSuitable) {
			reason = "offline time less than 30min";
			return false;
		}

		// The bounds are built on the candidate's own calendar day.
		var earliest = GetNewDateTime(dateTime, 8, 0, 0);
		var latest = GetNewDateTime(dateTime, 22, 0, 0);
		var isTimeOk = dateTime < latest && dateTime > earliest;
		if (!isTimeOk) {
			reason = "not between 8:00 - 22:00";
			return false;
		}

		return true;
	}

	/// <summary>
	/// Keeps the date of dateTime, replaces the time of day, and marks the result as Local.
	/// </summary>
	private DateTime GetNewDateTime(DateTime dateTime, int hour, int min, int sec) {
		var year = dateTime.Year;
		var month = dateTime.Month;
		var day = dateTime.Day;
		return new DateTime(year, month, day, hour, min, sec, DateTimeKind.Local);
	}

	private bool IsIntervalSafe(DateTime dateTime) {
		bool allSafe = true;
		foreach (var preScheduledDateTime in _scheduledDateTimes) {
			if (!IsIntervalSafe(dateTime, preScheduledDateTime)) {
				allSafe = false;
				break;
			}
		}
		return allSafe;
	}

	private bool IsIntervalSafe(DateTime t1, DateTime t2) {
		// Spacing is symmetric and strict: slots exactly 600 seconds apart are rejected.
		return Math.Abs((t2 - t1).TotalSeconds) > 10 * 60;
	}

	private void HandleAwakeIndex() {
		// On first launch the rotation starts at 0.
		if (!PlayerPrefs.HasKey(KEY_AWAKE_INDEX)) {
			_awakeIndex = 0;
			return;
		}

		_awakeIndex = PlayerPrefs.GetInt(KEY_AWAKE_INDEX);
	}

	private void SetNextAwakeIndex() {
		_awakeIndex++;
		// The index cycles through 0 to 4, matching content keys suffixed 1 to 5.
		_awakeIndex %= 5;
		PlayerPrefs.SetInt(KEY_AWAKE_INDEX, _awakeIndex);
	}

	void ScheduleNotificationsForInactiveUsers() {
		var currDatetime = DateTime.Now;
		// The first reminder is three days ahead at 20:20. The loop then adds whole days, and
		// endTime is offset by the same 86400*i, so the two stay in step.
		DateTime scheduledDatetime = currDatetime.AddDays(3);
		scheduledDatetime = GetNewDateTime(scheduledDatetime, 20, 20, 0);

		var title = GetLocalizedString(string.Format("TID_NOTIFICATION_AWAKE_TITLE_{0}", platform));

		var endTime = (int) (scheduledDatetime - ZTimeUtils.localStart).TotalSeconds;
		for (var i = 0; i < TIMES_OF_NOTIFICATIONS_TO_AWAKE_INACTIVE_USERS; i++) {
			var datetime = scheduledDatetime.AddSeconds(SECONDS_IN_DAY * i);

			var reason = string.Empty;
			var isIntervalSafe = IsDateTimeApproriate(datetime, ref reason);

			if (!isIntervalSafe) {
				Debug.LogFormat("notification inactive({0}) ignored: {1}", i, reason);
				continue;
			}

			var seqId = GetSeqId(NotificationType.awakeInactiveUsers);
			// Ids here run from 0 to 29 in the awakeInactiveUsers block; skipped days leave gaps.
			var id = seqId + i;
			// Each accepted day consumes one rotation step, so successive reminders get different
			// texts. Example: a stored index of 3 gives suffix 4, then 5, then 1, and the index
			// reached is persisted for the next session.
			var content = GetLocalizedString(GetNotificationContentForInactiveUsers());

			var endTimeForI = endTime + SECONDS_IN_DAY * i;
			var notification = CreateNotification(id, id, endTimeForI, title, content);
			_notifications.Add(notification);
			_scheduledDateTimes.Add(datetime);
		}
	}

	string GetLocalizedString(string tid) {
		return Singleton<ZLocalizationManager>.Instance.Translate(tid);
	}

	private string GetNotificationContentForInactiveUsers() {
		var str = string.Format("TID_NOTIFICATION_{0}_AWAKE_{1}", platform, _awakeIndex + 1);

		SetNextAwakeIndex();

		return str;
	}

	void ScheduleNotificationsForEnergyFull() {
		// There is no reminder when energy is already full. Otherwise the predicted full time is
		// the candidate, and it is used only if it meets the usual timing rules.
		if (energyData.hasFullEnergy) {
			return;
		}

		var scheduledDatetime = (DateTime)energyData.energyFullDateTime;
		var reason = string.Empty;
		if (!IsDateTimeApproriate(scheduledDatetime, ref reason)) {
			Debug.LogFormat("notification energy full ignored: {0}", reason);
			return;
		}

		var title = GetLocalizedString(string.Format("TID_NOTIFICATION_ENERGY_TITLE_{0}", platform));
		var content = GetLocalizedString(GetNotificationContentForEnergyFull());
		var endTime = (int) (scheduledDatetime - ZTimeUtils.localStart).TotalSeconds;
		var seqId = GetSeqId(NotificationType.energyFull);
		var notification = CreateNotification(seqId, seqId, endTime, title, content);
		_notifications.Add(notification);
		_scheduledDateTimes.Add(scheduledDatetime);
	}

	private string GetNotificationContentForEnergyFull() {
		var tids = new List<string>{
			"TID_NOTIFICATION_{0}_ENERGY_1",
			"TID_NOTIFICATION_{0}_ENERGY_2",
			"TID_NOTIFICATION_{0}_ENERGY_3",
		};

		// One of three texts is picked at random; the chosen key still holds {0} for the platform.
		var tid = tids[ZRandom.NextRandom(tids.Count)];
		return string.Format(tid, platform);
	}

	private int GetSeqId(NotificationType notificationType) {
		return ((int) notificationType) * 1000;
	}

	NotificationType GetNotificationType(int seqId) {
		// Inverse of GetSeqId; it holds while the day index stays below 1000.
		return (NotificationType) (seqId / 1000);
	}

	void ScheduleNotificationsFor1220() {
		// 设置集合时间为每天12点20分，最多scheduled 4次，用于触发不同文案
		var currDateTima = DateTime.Now;
		// Today's 12:20 is slot 0. If that time has passed, IsDateTimeApproriate drops it and only
		// later days remain. Example: at 15:00, only the slots for the next three days can be
		// accepted.
		var scheduledDateTime = GetNewDateTime(currDateTima, 12, 20, 0);
		int endTime;
		endTime = (int) (scheduledDateTime - ZTimeUtils.localStart).TotalSeconds;

		var seqId = GetSeqId(NotificationType.notificationOn1220);

		var notifyReasonToday = new HashSet<string>();
		for (var i = 0; i < MAX_TIMES_OF_NOTIFICATION_1220; ++i) {
			DateTime datetime = scheduledDateTime.AddSeconds(SECONDS_IN_DAY * i);
			string reason = string.Empty;
			if (!IsDateTimeApproriate(datetime, ref reason)) {
				Debug.LogFormat("notification 1220({0}) ignored: {1}", i, reason);
				continue;
			}
			
			var endTimeForI = endTime + SECONDS_IN_DAY * i;
			var id = seqId + i;
			string title = null, content = null;

			var userData = Singleton<FennoDorRuntime>.Instance.userData;
			// The offset passed to each check is the slot's distance from now in seconds. Branches
			// are tried in priority order (seven-day login, monthly sign-in, daily quest chest,
			// then energy), and the first true one picks the text. When none applies, that day
			// gets no notification.
			if (ZNewFeatureUtils.IsFeatureUnlocked("seven_days_login") && userData.sevenDaysData.HasNewRewardInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format("TID_NOTIFICATION_7DAYS_TITLE_{0}", platform));
				content = GetLocalizedString(string.Format("TID_NOTIFICATION_7DAYS_BONUS_{0}", platform));
				notifyReasonToday.Add("noon_timing_1");
			} else if (ZNewFeatureUtils.IsFeatureUnlocked("monthly_sign_in") &&
					userData.monthlySignInData.HasUnclaimedInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format("TID_NOTIFICATION_BONUS_TITLE_{0}", platform));
				content = GetLocalizedString(string.Format("TID_NOTIFICATION_DAILY_BONUS_{0}", platform));
				notifyReasonToday.Add("noon_timing_2");
			} else if (ZNewFeatureUtils.IsFeatureUnlocked("daily_quest") &&
					!userData.dailyTaskData.IsSmallestDailyChestOpenableInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_TITLE_{0}", platform));
				content = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_CHEST_BONUS_{0}", platform));
				notifyReasonToday.Add("noon_timing_3");
			} else if (energyData.hasNonEmptyEnergyInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format(
						"TID_NOTIFICATION_NORMAL_TITLE_1_{0}", platform));
				content = GetLocalizedString(string.Format(
						"TID_NOTIFICATION_NORMAL_{0}_{1}", platform, 1 + ZRandom.NextRandom(3)));
				notifyReasonToday.Add("noon_timing_4");
			}
			if (title != null && content != null) {
				var notification = CreateNotification(id, id, endTimeForI, title, content);
				_notifications.Add(notification);
				_scheduledDateTimes.Add(datetime);
			}
		}
	}

	void ScheduleNotificationsFor2020() {
		// 设置集合时间为每天20点20分，最多scheduled 3次，用于触发不同文案
		var currDateTima = DateTime.Now;
		var scheduledDateTime = GetNewDateTime(currDateTima, 20, 20, 0);
		int endTime;
		endTime = (int) (scheduledDateTime - ZTimeUtils.localStart).TotalSeconds;

		int seqId = GetSeqId(NotificationType.notificationOn2020);
		var notifyReasonToday = new HashSet<string>();
		for (var i = 0; i < MAX_TIMES_OF_NOTIFICATION_2020; ++i) {
			DateTime datetime = scheduledDateTime.AddSeconds(SECONDS_IN_DAY * i);
			string reason = string.Empty;
			if (!IsDateTimeApproriate(datetime, ref reason)) {
				Debug.LogFormat("notification 2020({0}) ignored: {1}", i, reason);
				continue;
			}
			
			var endTimeForI = endTime + SECONDS_IN_DAY * i;
			var id = seqId + i;

			string title = null, content = null;
			var userData = Singleton<FennoDorRuntime>.Instance.userData;
			// Night priorities are unclaimed daily-quest rewards first, then energy reaching full,
			// then any energy available.
			if (ZNewFeatureUtils.IsFeatureUnlocked("daily_quest") &&
					userData.dailyTaskData.HasUnclaimedRewardIncludingChestAndActivityInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_TITLE_{0}", platform));
				content = GetLocalizedString(string.Format("TID_NOTIFICATION_QUEST_BONUS_{0}", platform));
				notifyReasonToday.Add("night_timing_1");
			} else if (energyData.hasFullEnergyInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format("TID_NOTIFICATION_ENERGY_TITLE_{0}", platform));
				content = GetLocalizedString(string.Format(
						"TID_NOTIFICATION_ENERGY_{0}", platform));
				notifyReasonToday.Add("night_timing_2");
			} else if (energyData.hasNonEmptyEnergyInFuture((int) (datetime - currDateTima).TotalSeconds)) {
				title = GetLocalizedString(string.Format(
						"TID_NOTIFICATION_NORMAL_TITLE_2_{0}", platform));
				content = GetLocalizedString(string.Format(
						"TID_NOTIFICATION_NORMAL_{0}_{1}", platform, 4 + ZRandom.NextRandom(3)));
				notifyReasonToday.Add("night_timing_3");
			}
			if (title != null && content != null) {
				var notification = CreateNotification(id, id, endTimeForI, title, content);
				_notifications.Add(notification);
				_scheduledDateTimes.Add(datetime);
			}
		}
	}

	/// <summary>
	/// Title and text are adjusted for the device's Android version before being stored. endTime is
	/// absolute seconds since ZTimeUtils.localStart, and seconds is the delay from now; for
	/// example, endTime 90000 with now at 86400 gives 3600. The doubled braces in extra produce
	/// literal braces, for example {id : 2001}.
	/// </summary>
	public ZPlatformUtils.sNotification CreateNotification(int id, int seqId, int endTime, string title, string text) {
		HandleAndroidTitle(ref title);
		HandleAndroidText(ref text);

		var notification = new ZPlatformUtils.sNotification();
		var currTime = (int)(DateTime.Now - ZTimeUtils.localStart).TotalSeconds;

		notification.id = id;
		notification.seqId = seqId;
		notification.endTime = endTime;
		notification.seconds = endTime - currTime;
		notification.title = title;
		notification.text = text;
		notification.intervalSeconds = 0;
		notification.extra = string.Format("{{id : {0}}}", id);

		return notification;
	}

	private void DumpNotificationInfo() {
		Debug.Log("===- Scheduled Notifications -===\n");

		foreach (var notification in _notifications) {
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("\tNotification ({0})\n", GetNotificationType(notification.seqId).ToString());
			sb.AppendFormat("\t\tSchedule Time: ({0})\n", ZTimeUtils.localStart.AddSeconds(notification.endTime).ToString());
			sb.AppendFormat("\t\tEnd Time: ({0})\n", notification.endTime);
			sb.AppendFormat("\t\tSeconds: ({0})\n", notification.seconds);
			sb.AppendFormat("\t\tTitle: ({0})\n", notification.title);
			sb.AppendFormat("\t\tContent: ({0})\n", notification.text);
			sb.AppendFormat("\t\tExtra Data: ({0})\n\n", notification.extra);
			Debug.Log(sb.ToString());
		}

		Debug.Log("===- The End -===\n");
	}

	private DateTime GetLastOfflineTime() {
		return DateTime.Now;
	}

	private void HandleAndroidTitle(ref string title) {
		char[] kDelimiter = new char[] {
			'.',
		};

		try {
			// The default localized title replaces the given one when the major version is below
			// 7, or when reading or parsing the version fails for any reason (null, empty or
			// non-numeric).
			var platformVersion = ZPlatformUtils.Instance.GetPlatformVersion();
			string[] versions = platformVersion.Split(kDelimiter, StringSplitOptions.RemoveEmptyEntries);
			if (Int32.Parse(versions[0]) < ANDROID_VERSION_TO_SUPPORT_CUSTOM_TITLE) {
				title = Singleton<ZLocalizationManager>.Instance.Translate(DEFAULT_ANDROID_TID);
			}
		} catch (Exception) {
			title = Singleton<ZLocalizationManager>.Instance.Translate(DEFAULT_ANDROID_TID);
		}
	}

	private void HandleAndroidText(ref string text)
	{
		string platformversion = ZPlatformUtils.Instance.GetPlatformVersion(); 
		// A missing version string leaves the text unchanged. A parse failure keeps the default of
		// 6, which also skips the stripping below.
		if (string.IsNullOrEmpty(platformversion)) 
		{
			return;
		}

		int AndroidVersionItem = ANDROID_VERSION_TO_SUPPORT_EMOJ;
		try 
		{
			AndroidVersionItem = Int32.Parse(platformversion.Split('.')[0]);
		} catch (Exception ex) 
		{
			Debug.Log(ex.Message);
		}
		if (AndroidVersionItem < ANDROID_VERSION_TO_SUPPORT_EMOJ) 
		{
			// \p{Cs} matches UTF-16 surrogate halves. On versions below 6 this removes characters
			// outside the Basic Multilingual Plane, including many emoji.
			Regex regPattern = new Regex ("\\p{Cs}");
			text = regPattern.Replace(text, string.Empty);
		}
	}

	private void adjustNotificationId() {
		for (int i = 0; i < _notifications.Count; i++) {
			ZPlatformUtils.sNotification notif = _notifications[i];
			notif.id = notif.seqId = i;
		}
	}
}
