/*
 * Leaderboard dialog with three tabs indexed by RankType value: Beauty, Level, Challenge. That
 * order must match rankTabs, rankListView and the per-type arrays. Picking a tab hides every list,
 * shows the spinner and sends a ShowRank event. The callback sorts the rows, locates the local
 * player and feeds that tab's RankListView, or shows noRank. SetCurrentRank must be called before
 * Start to pick the first tab.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class RankTab
{
	public GameObject button1;
	public GameObject button2;
}

public class ZMainRankDialog : FennoDorDialogBase
{
	public RankTab[] rankTabs;
	public RankListView[] rankListView;
	public Text countDownLabel;
	public GameObject noRank;
	public GameObject waiting;
	public Transform rotateObj;

	private RankType _currentType;
	private bool[] _ranksRequested;
	private bool[] _isRequesting;
	private bool[] _ranksIsEmpty;
	/// <summary>
	/// Each entry starts at -1, meaning no known rank; OnReward passes it on to the detail dialog.
	/// </summary>
	private long[] _selfRanks;

	public void SetCurrentRank (RankType type)
	{
		this._currentType = type;
	}

	private void Start ()
	{
		// The current type's integer indexes this array, so the order must follow the RankType
		// values.
		System.Action[] onTabActions = new System.Action[3]
		{
			this.OnBeautyTab,
			this.OnLevelTab,
			this.OnChallengeTab
		};

		this._ranksRequested = new bool[3];
		this._isRequesting = new bool[3];
		this._ranksIsEmpty = new bool[3];

		this._selfRanks = new long[3];
		for (int i = 0; i < this._selfRanks.Length; ++i)
		{
			this._selfRanks [i] = -1;
		}

		if (onTabActions [(int)this._currentType] != null)
		{
			onTabActions [(int)this._currentType]();
		}

		UpdateRewardCountdown ();
		GameUtils.ScheduleTimedCallback (this.gameObject, 1f, delegate {
			UpdateRewardCountdown ();
			return false;
		});
	}

	public void OnLevelTab ()
	{
		SelectTab (RankType.Level);
	}

	public void OnBeautyTab ()
	{
		SelectTab (RankType.Beauty);
	}

	public void OnChallengeTab ()
	{
		SelectTab (RankType.Challenge);
	}

	private void SelectTab (RankType type)
	{
		this._currentType = type;
		this.noRank.SetActive (false);

		for (int i = 0; i < 3; i++)
		{
			bool isSelected = i == (int)type;
			this.rankTabs [i].button1.SetActive (isSelected);
			this.rankTabs [i].button2.SetActive (!isSelected);
			this.rankListView [i].gameObject.SetActive (false);
		}

		// A tab with a request in flight is not requested again; the callback clears the flag.
		if (!this._isRequesting [(int)type])
		{
			this._isRequesting [(int)type] = true;
			this.waiting.SetActive (true);
			this.ShowRank (type);
		}
	}

	public void OnReward ()
	{
		var dialog = Singleton<ZUIManager>.Instance.PushDialog ("Main_Rank_Reward_Detail_Dialog", null) as ZMainRankRewardDetailDialog;
		if (dialog != null)
		{
			dialog.Init(this._currentType, this._selfRanks[(int)this._currentType]);
		}
	}

	private void ShowRank (RankType type)
	{
		int rankIndex = (int)type;
		this.rankListView [rankIndex].ScrollTo (0);

		bool requestAgain = true;
		if (requestAgain || !this._ranksRequested [rankIndex])
		{
			this._ranksRequested [rankIndex] = true;
			GetEventComp ().Send (GameEvents.ShowRank.Create (type, delegate(bool ok, RankType reqRankType, UIRankData rankData) {

				// The callback can arrive after the dialog is destroyed, and Unity's overloaded ==
				// is then true against null.
				if (this == null)
				{
					return;
				}
				this._isRequesting [rankIndex] = false;

				if (reqRankType != this._currentType)
				{
					// 不是当前请求，不显示
					return;
				}

				this.waiting.SetActive (false);

				// 显示数据
				if (rankData != null && rankData.rankList != null && rankData.rankList.Count > 5)
				{
					// Only lists of more than five rows get here; shorter ones count as empty.
					// Ascending rank order makes list position follow rank.
					rankData.rankList.Sort (delegate (UIRankItemData a, UIRankItemData b) {
						return (int)(a.rank - b.rank);
					});
					int selfIndex = this.GetSelfIndex (rankData.rankList);
					int specialIndex = this.GetSpecialIndex (rankData.selfRank);
					this._selfRanks[rankIndex] = rankData.selfRank;
					this._ranksIsEmpty[rankIndex] = false;
					this.rankListView [rankIndex].gameObject.SetActive (true);
					this.rankListView [rankIndex].Init (rankData.rankList, selfIndex, specialIndex);
				}
				else
				{
					this._ranksIsEmpty[rankIndex] = true;
					this.noRank.SetActive (true);
				}

				// 没有网络的情况，提示
				if (!ok)
				{
					string msg = Singleton<ZLocalizationManager>.Instance.Translate ("TID_UI_NO_NETWORK_SYSTEM_DESC");
					GetEventComp().Send(GameEvents.PromptShowTip.Create (msg));
					// Clearing this lets the next visit request again after a network failure.
					this._ranksRequested [rankIndex] = false;
				}

			}));
		}
		else
		{
			if (!this._ranksIsEmpty[rankIndex])
			{
				this.rankListView [rankIndex].gameObject.SetActive (true);
			}
			else
			{
				this.noRank.SetActive (true);
			}
		}
	}

	private int GetSelfIndex (List<UIRankItemData> rankList)
	{
		int selfIdx = -1;
		string myUid = Singleton<FennoDorRuntime>.Instance.UserData.GetUserId ();
		for (int i = 0; i < rankList.Count; ++i)
		{
			if (rankList [i].uid == myUid)
			{
				selfIdx = i;
				break;
			}
		}
		return selfIdx;
	}

	/// <summary>
	/// Only a player ranked at least 20 past the max region gets a special row. With a max region
	/// of 100 and selfRank 150, index 99 is special; with selfRank 110, no row is.
	/// </summary>
	private int GetSpecialIndex (long selfRank)
	{
		int fixedMaxIndex = ZRankHelper.GetMaxRankRegion ();
		int specailIndex = -1;
		if (selfRank >= fixedMaxIndex + 20)
		{
			specailIndex = fixedMaxIndex - 1;
		}
		return specailIndex;
	}

	private void UpdateRewardCountdown()
	{
		DateTime time = ZTimeUtils.GetServerStableDateTime ();
		// Gives the days ahead to the next Monday (DayOfWeek 1). Wednesday (3) gives (1-3+7)%7 =
		// 5, and Monday gives 0.
		int offset = (1 - (int)time.DayOfWeek + 7) % 7;
		DateTime date = time.AddDays(offset);
		// Targets 05:00 on that day. On a Monday already past 05:00, it moves one week ahead.
		date = new DateTime(date.Year, date.Month, date.Day, 5, 0, 0, DateTimeKind.Utc);
		if (date < time)
		{
			date = date.AddDays (7);
		}
		int diff = (int)(date - time).TotalSeconds;
		string countdown = GameUtils.DurationToHMSOrDayHour(diff, "TID_CODE_WEEKLY_CH_TIME_SHOW", "TID_CODE_TIME_MORE_THAN_ONE_DAY");

		ZLocalizeLabel.SetText(this.countDownLabel, "TID_CODE_RANK_REWARD_TIME", countdown);
	}


	private void Update()
	{
		if (rotateObj != null)
		{
			// Turns one full turn per second about the -Z axis.
			this.rotateObj.Rotate (-Vector3.forward * Time.smoothDeltaTime * 360f);
		}
	}

	public override void OnClose()
	{
		// Only the current tab's list is disabled.
		this.rankListView [(int)this._currentType].Close ();
		base.OnClose ();
	}
}
