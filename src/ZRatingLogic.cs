/*
 * Decides when to push the rate-us dialog, and keeps its state in PlayerPrefs. Awake loads each
 * stored value into a field. The TryRateIt event then checks the rules in a fixed priority. The
 * RateIt and DontRateIt replies write back the rated build or the start of the cooldown. Versions
 * are compared against FennoDorConfig.BuildNumber, so the version rules apply to the build now
 * running.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ZRatingLogic : ZLogicBase
{
	const string KEY_NEW_USER_RATING_DONE = "zrl.new.user.rating.done";
	const string KEY_RATING_VERSION = "zrl.rating.version";
	const string KEY_OWNED_VERSIONS = "zrl.owned.versions";
	const string KEY_DONT_RATE_IT_TIMESTAMP = "zrl.dont.rate.it.timestamp";
	const string KEY_RATED_VERSION = "zrl.rated.version"; // 玩家点击 rate it 的版本。

	/// <summary>
	/// A missing key loads as -1. Provided the build number is not -1, a missing rating version
	/// lets the new-version rule pass, and a missing rated version makes hasRatedInThisVersion
	/// false.
	/// </summary>
	const int INVALID_RATING_VERSION = -1;
	const int INVALID_RATED_VERSION = -1;

	bool _isNewUser = true;
	int _ratingVersion = INVALID_RATING_VERSION;
	HashSet<int> _ownedBuildNumbers = new HashSet<int>();
	int _ratedVersion = INVALID_RATED_VERSION;
	DateTime? _dontRateItTimestamp;

	protected override void Awake()
	{
		base.Awake();
		HandleIsNewUser();
		HandleRatingVersion();
		// HandleOwnedVersions must run before HandleDontRateItTimestamp. On the first launch of a
		// new build it deletes the stored cooldown, so the read that follows finds none.
		HandleOwnedVersions();
		HandleDontRateItTimestamp();
		HandleRatedVersion();
	}

	ZTableGameConfig.Entry gameConfig => ZTableManager.Instance.GetGameConfigByID(1);
	ZUserData userData => Singleton<FennoDorRuntime>.Instance.userData;

	bool isNewUser => _isNewUser;
	/// <summary>
	/// True once at least two distinct builds have been launched, e.g. the set is {100, 101} after
	/// updating from 100 to 101.
	/// </summary>
	bool newVersionUpdated => _ownedBuildNumbers.Count > 1;

	protected override void registerEvents()
	{
		var ec = GetEventComp();
		// The first matching rule wins. A player who rated in this build is skipped by the
		// cooldown rule, but the new-user and new-version rules are checked first. onFail is
		// called only when no dialog was pushed.
		ec.Listen<GameEvents.TryRateIt>(e =>
		{
			var done = false;
			if (shouldRateForNewUser)
			{
				ShowRate(e.onSuccess);
				// The flag is persisted, so the new-user rule fires once per install.
				SetNotNewPlayer();
				done = true;
			}
			else if (shouldRateForNewVersion)
			{
				ShowRate(e.onSuccess);
				done = true;
			}
			else if (hasRatedInThisVersion)
			{
				// do nothing here.
			}
			else if (ratingTimeCdPassed)
			{
				ShowRate(e.onSuccess);
				done = true;
			}
			if (!done && e.onFail != null)
			{
				e.onFail();
			}
		});
		ec.Listen<GameEvents.NewRoomUnlocked>(e => { });
		ec.Listen<GameEvents.DontRateIt>(e =>
		{
			SetDontRateItTimestamp();
		});
		ec.Listen<GameEvents.RateIt>(e =>
		{
			RateIt();
		});
		ec.Listen<GameEvents.PopUpRateBDialog>(e =>
		{
			var dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Rate_B_Dialog", null) as ZMainRateBDialog;
			dlg.Init(e.onClose);
		});

		ec.Listen<GameEvents.DumpRateInfo>(e =>
		{
			DumpRateInfo();
		});
	}

	bool shouldRateForNewUser
	{
		get
		{
			if (!isNewUser)
			{
				return false;
			}
			return userData.GetLevel() >= gameConfig.FirstRateLevel;
		}
	}

	bool shouldRateForNewVersion
	{
		get
		{
			if (isNewUser)
			{
				return false;
			}
			if (!newVersionUpdated)
			{
				return false;
			}
			// ShowRate stores the current build as the rating version, so this rule prompts at
			// most once per build. Example: rating version 100, build 101, owned {100, 101} gives
			// true; after the prompt, 101 equals 101 and it gives false.
			return _ratingVersion != FennoDorConfig.BuildNumber;
		}
	}

	bool hasRatedInThisVersion => _ratedVersion == FennoDorConfig.BuildNumber;

	bool ratingTimeCdPassed
	{
		get
		{
			// If no "don't rate it" press is stored, or a new build cleared it, the cooldown rule
			// never fires.
			if (_dontRateItTimestamp == null)
			{
				return false;
			}
			// Compares the seconds since the press against RateUsCd, e.g. a press 25 hours ago is
			// 90000 seconds, which passes a RateUsCd of 86400.
			return (ZTimeUtils.GetLocalStableDateTime() - _dontRateItTimestamp.Value).TotalSeconds >= gameConfig.RateUsCd;
		}
	}

	void HandleIsNewUser()
	{
		_isNewUser = !PlayerPrefs.HasKey(KEY_NEW_USER_RATING_DONE);
	}

	void HandleRatingVersion()
	{
		if (!PlayerPrefs.HasKey(KEY_RATING_VERSION))
		{
			_ratingVersion = INVALID_RATING_VERSION;
		}
		else
		{
			_ratingVersion = PlayerPrefs.GetInt(KEY_RATING_VERSION);
		}
	}

	void SetNotNewPlayer()
	{
		PlayerPrefs.SetInt(KEY_NEW_USER_RATING_DONE, 1);
		_isNewUser = false;
	}

	void SetRatingVersion()
	{
		PlayerPrefs.SetInt(KEY_RATING_VERSION, FennoDorConfig.BuildNumber);
		_ratingVersion = FennoDorConfig.BuildNumber;
	}

	void HandleOwnedVersions()
	{
		if (PlayerPrefs.HasKey(KEY_OWNED_VERSIONS))
		{
			var str = PlayerPrefs.GetString(KEY_OWNED_VERSIONS);
			// The stored value is a JSON array of build numbers. Each element is parsed from its
			// string form, so a non-integer entry makes int.Parse throw.
			var json = JSONObject.Create(str, -2, false, false);
			_ownedBuildNumbers.Clear();
			for (int i = 0; i < json.Count; i++)
			{
				int build = int.Parse(json[i].ToString());
				_ownedBuildNumbers.Add(build);
			}
		}
		// Runs once per new build and rewrites the whole set, including the current build.
		if (!_ownedBuildNumbers.Contains(FennoDorConfig.BuildNumber))
		{
			// 玩家下载了新的版本，清空 cd timestamp。
			PlayerPrefs.DeleteKey(KEY_DONT_RATE_IT_TIMESTAMP);

			_ownedBuildNumbers.Add(FennoDorConfig.BuildNumber);
			var json = JSONObject.Create(JSONObject.Type.ARRAY);
			foreach (var build in _ownedBuildNumbers)
			{
				json.Add(build);
			}
			PlayerPrefs.SetString(KEY_OWNED_VERSIONS, json.ToString());
		}
	}

	void HandleDontRateItTimestamp()
	{
		if (!PlayerPrefs.HasKey(KEY_DONT_RATE_IT_TIMESTAMP))
		{
			_dontRateItTimestamp = null;
		}
		else
		{
			var str = PlayerPrefs.GetString(KEY_DONT_RATE_IT_TIMESTAMP);
			// The value was written as DateTime.ToBinary text; long.Parse throws if it is not a
			// number.
			var dateInLong = long.Parse(str);
			_dontRateItTimestamp = DateTime.FromBinary(dateInLong);
		}
	}

	void HandleRatedVersion()
	{
		if (!PlayerPrefs.HasKey(KEY_RATED_VERSION))
		{
			_ratedVersion = INVALID_RATED_VERSION;
		}
		else
		{
			_ratedVersion = PlayerPrefs.GetInt(KEY_RATED_VERSION);
		}
	}

	void SetRatedVersion()
	{
		PlayerPrefs.SetInt(KEY_RATED_VERSION, FennoDorConfig.BuildNumber);
		_ratedVersion = FennoDorConfig.BuildNumber;
	}

	void SetDontRateItTimestamp()
	{
		_dontRateItTimestamp = ZTimeUtils.GetLocalStableDateTime();
		PlayerPrefs.SetString(KEY_DONT_RATE_IT_TIMESTAMP, _dontRateItTimestamp.Value.ToBinary().ToString());
	}

	void ShowRate(Action onSuccess)
	{
		var dlg = Singleton<ZUIManager>.Instance.PushDialog("Main_Rate_A_Dialog", null) as ZMainRateADialog;
		dlg.Init(onSuccess);
		// Recorded whatever the player answers, which blocks the new-version rule for this build.
		SetRatingVersion();
	}

	void RateIt()
	{
		SetRatedVersion();
		// The rated build is stored before the runtime's RateApp is called.
		Singleton<FennoDorRuntime>.Instance.RateApp();
	}

	void DumpRateInfo()
	{
		var sb = new StringBuilder();
		sb.AppendLine("\n===- Rating Information -===");
		sb.AppendFormat("\tisNewUser: {0}\n", _isNewUser);
		sb.AppendFormat("\tnewVersionUpdated: {0}\n", newVersionUpdated);
		sb.AppendFormat("\tcurrent level: {0}\n", userData.GetLevel());
		sb.AppendFormat("\tconfigured first rate level: {0}\n", gameConfig.FirstRateLevel);
		sb.AppendFormat("\trating version: {0}\n", _ratingVersion);
		sb.AppendFormat("\trated version: {0}\n", _ratedVersion);
		sb.AppendFormat("\tbuild number: {0}\n", FennoDorConfig.BuildNumber);
		if (_dontRateItTimestamp != null)
		{
			sb.AppendFormat("\tcd time (seconds): {0}\n", (ZTimeUtils.GetLocalStableDateTime() - _dontRateItTimestamp.Value).TotalSeconds);
			sb.AppendFormat("\tconfigured rate-us cd (seconds): {0}\n", gameConfig.RateUsCd);
		}
		sb.AppendLine("===- The End -===");

		var info = sb.ToString();

		UnityEngine.Debug.Log(info);
		// The same text is also sent to the debug display through DebugSetValue.
		GetEventComp().Send(GameEvents.DebugSetValue.Create("the rate-us info as below", info));
	}
}
