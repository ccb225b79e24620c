/*
 * Runs the game's ads: interstitials, banners and rewarded videos (RV), and pauses music while an
 * ad plays. Events come in through registerEvents. Each rewarded-video kind is a RvTypeBase
 * subclass held in the static RV_TYPE map, which gates availability on level, payer status and a
 * per-day view count kept in PlayerPrefs. A single ActiveRvInfo tracks the video in flight: ShowRv
 * fills it, OnRvRewarded marks it, and OnRvClosed sends it either to the failure path or to the
 * subclass's HandlePreReward; the gem kind finishes later through ClaimRvReward. Interstitials
 * must pass IsInterstitialEnabled before ZAd shows them, and closing one runs the stored finish
 * callback, the switch-room cooldown update and the remove-ads prompt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ElsaDex;
using ElsaDex.Ad;
using ElsaDex.Ad.GameEvents;

public class ZAdLogic : ZLogicBase
{
	// for rv

	public enum RvType
	{
		levelChest,
		gem,
		energy,
		addSteps,
		addTime
	}

	/// <summary>
	/// Slot names passed to ZAd.Instance.ShowRVAd in ShowRv. ShowRv indexes this map directly, so
	/// an RvType missing here would throw there instead of failing quietly.
	/// </summary>
	private static readonly Dictionary<RvType, string> RV_TYPE_TO_SLOT = new Dictionary<RvType, string>
	{
		{ RvType.levelChest, "level_chest_reward_video" },
		{ RvType.gem, "gem_reward_video" },
		{ RvType.energy, "energy_reward_video" },
		{ RvType.addSteps, "add_step_reward_video" },
		{ RvType.addTime, "add_time_reward_video" },
	};

	/// <summary>
	/// Row IDs for the ZTableAdsVideo lookup in RvTypeBase.entry. addSteps and addTime share one
	/// row, so they share its unlock level, MaxTimes and payer switch. They pick different reward
	/// params and icons by index (0 and 1). Each still keeps its own daily count, because the
	/// PlayerPrefs keys are built from the RvType.
	/// </summary>
	private static readonly Dictionary<RvType, string> RV_TYPE_TO_ENTRY_ID = new Dictionary<RvType, string>
	{
		{ RvType.levelChest, "level_chest" },
		{ RvType.gem, "gem" },
		{ RvType.energy, "energy" },
		{ RvType.addSteps, "add_steps_time" },
		{ RvType.addTime, "add_steps_time" },
	};

	/// <summary>
	/// One static handler instance per kind. Its in-memory date and count fields last as long as
	/// the class does. InitializeRvTypes, called from Awake, fills them from PlayerPrefs.
	/// </summary>
	private static readonly Dictionary<RvType, RvTypeBase> RV_TYPE = new Dictionary<RvType, RvTypeBase>
	{
		{ RvType.levelChest, new RvTypeLevelChest() },
		{ RvType.gem, new RvTypeGem() },
		{ RvType.energy, new RvTypeEnergy() },
		{ RvType.addSteps, new RvTypeAddSteps() },
		{ RvType.addTime, new RvTypeAddTime() },
	};

	/// <summary>
	/// State of the one rewarded video currently being shown. ResetRvInfo only clears valid and
	/// leaves type, extra and the flags as they were, so every caller checks valid before trusting
	/// the rest.
	/// </summary>
	private class ActiveRvInfo
	{
		// properties

		private RvType _type;
		private DateTime _showTime;
		private object _extra;

		private bool _rewarded;
		private bool _closed;

		private bool _valid;

		public RvType type { get { return this._type; } }
		public DateTime showTime { get { return this._showTime; } }
		public object extra { get { return this._extra; } }

		public bool rewarded { get { return this._rewarded; } }
		public bool closed { get { return this._closed; } }

		public bool valid { get { return this._valid; } }

		/// <summary>
		/// An RvType with no handler in RV_TYPE leaves the info invalid. In that case the old type
		/// and extra stay in place, and the later failure and claim paths see valid as false.
		/// </summary>
		public void NewRvInfo(RvType aRvType, object extra)
		{
			if (!RV_TYPE.ContainsKey(aRvType))
			{
				this._valid = false;
				return;
			}

			RvTypeBase rvType = RV_TYPE[aRvType];

			this._type = aRvType;
			// Start time, used by OnRvClosed to decide whether a close without a reward came too
			// early (under 15 seconds).
			this._showTime = ZTimeUtils.GetLocalStableDateTime();
			this._extra = extra;

			this._rewarded = false;
			this._closed = false;

			this._valid = true;
		}

		public void reward()
		{
			this._rewarded = true;
		}

		public void close()
		{
			this._closed = true;
		}

		public void ResetRvInfo()
		{
			this._valid = false;
		}
	}

	// -----------------------------------
	// RvTypeBase

	private abstract class RvTypeBase
	{
		/// <summary>
		/// Per-kind PlayerPrefs keys. The enum value is formatted by name, e.g. RvType.gem gives
		/// "zal.rv.type.count.gem".
		/// </summary>
		private static readonly string FORMAT_DATE = "zal.rv.type.date.{0}";
		private static readonly string FORMAT_COUNT = "zal.rv.type.count.{0}";

		// properties

		private string _keyDate;
		private string _keyCount;

		/// <summary>
		/// Read live on every use, so unlocks follow the player's current level without any reload.
		/// </summary>
		private int level { get { return FennoDorRuntime.Instance.userData.GetLevel(); } }
		/// <summary>
		/// Looked up again on every access. It is null when the kind has no row ID or the table has
		/// no such row, and every caller treats null as "not configured".
		/// </summary>
		protected ZTableAdsVideo.Entry entry {
			get {
				ZTableAdsVideo.Entry ret = null;

				var id = ZAdLogic.GetEntryIdFromRvType(this.rvType);
				if (id == null)
					return ret;

				ret = ZTableManager.Instance.GetAdsVideoByID(id);

				return ret;
			}
		}

		/// <summary>
		/// Key strings are built on first use and cached, since rvType is fixed for each subclass
		/// instance.
		/// </summary>
		private string keyDate { get { if (this._keyDate == null) this._keyDate = string.Format(ZAdLogic.RvTypeBase.FORMAT_DATE, this.rvType); return this._keyDate; } }
		private string keyCount { get { if (this._keyCount == null) this._keyCount = string.Format(ZAdLogic.RvTypeBase.FORMAT_COUNT, this.rvType); return this._keyCount; } }

		/// <summary>
		/// Day boundary for the daily cap. The count restarts whenever this yyyy-MM-dd string
		/// differs from the saved _date.
		/// </summary>
		private string currentDate { get { return ZTimeUtils.GetLocalStableDateTime().ToString("yyyy-MM-dd"); } }
		private bool hasUserPaid { get { return FennoDorRuntime.Instance.userData.iapData.IsPaidUser(); } }

		/// <summary>
		/// _date is the day the views were counted on and _count is how many were counted that day.
		/// _date stays null until a view is counted or a stored value is loaded.
		/// </summary>
		private string _date;
		private int _count;

		// need override

		protected abstract ZAdLogic.RvType rvType { get; }
		public abstract int GetRewardNumber();
		public abstract Sprite GetUiIcon();

		/// <summary>
		/// Called through TryShowRv before any video plays. Subclasses either push a confirmation
		/// dialog or send ZGA_ShowRv directly, and the extra they send becomes ActiveRvInfo.extra.
		/// </summary>
		public abstract void HandlePreShowRv(object extra);

		/// <summary>
		/// Called by OnRvClosed once a video was closed after a reward callback or after 15 seconds
		/// or more. Implementations are expected to count the view and grant or schedule the
		/// reward.
		/// </summary>
		public abstract void HandlePreReward(ZAdLogic.ActiveRvInfo activeRvInfo);

		// tools

		protected Sprite GetUiIcon(int index)
		{
			// Returns null when the table row or its icon path at this index is missing. Otherwise
			// the sprite is loaded synchronously by ZResourceManager.
			Sprite ret = null;


			var tableEntry = this.entry;
			if (tableEntry == null)
				return ret;

			var iconPath = tableEntry.GetUiIconByIndex(index);
			if (iconPath == null)
				return ret;

			ret = ZResourceManager.Instance.CreateSync<Sprite>(iconPath);


			return ret;
		}

		protected int GetRewardParam(int index)
		{
			// A missing row yields a reward parameter of 0, not an error.
			var tableEntry = this.entry;
			if (tableEntry == null)
				return 0;

			return tableEntry.GetRewardParamByIndex(index);
		}

		// can override

		public virtual void OnShowFailed(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			// Default failure path: drops the active video and asks listeners to recompute
			// availability, since the SDK's ready state may have changed.
			activeRvInfo.ResetRvInfo();
			ZEventManager.Instance.Send(GameEvents.ZGA_TryInformRvAvailability.Create());
		}

		/// <summary>
		/// Does nothing by default. Only the gem kind overrides it; its reward is claimed from a
		/// dialog through ClaimRvReward, while the other kinds reset the active info in
		/// HandlePreReward.
		/// </summary>
		public virtual void HandleReward(ZAdLogic.ActiveRvInfo activeRvInfo, bool watchAgain)
		{}

		// can not override

		public bool IsAvailable()
		{
			// Short-circuits in this order: SDK readiness, unlock level, daily cap, payer rule.
			// Any single false hides this kind.
			return ZAd.Instance.IsRVReady && this.IsUnlockLevelMatched() && this.CanIncreaseCount() && this.CanUserWatch();
		}

		public bool CanIncreaseCount()
		{
			// max starts at -1 so that a missing row counts as "no views allowed".
			var max = -1;

			var tableEntry = this.entry;
			if (tableEntry != null)
				max = tableEntry.MaxTimes;

			// Cases: MaxTimes 0 is unlimited. With MaxTimes 5 and a count of 5 today the result is
			// false. On a new day the check is 0 < 5, so true. A missing row gives 0 < -1, so
			// false.
			if (max == 0) // no limit
				return true;

			var currentDate = this.currentDate;
			if (currentDate == this._date)
				return this._count < max;
			else
				return 0 < max;
		}

		public void IncreaseCount()
		{
			var currentDate = this.currentDate;
			// Counting on the stored day adds one. The first view of a new day restarts at 1 and
			// moves _date to today.
			if (currentDate == this._date)
			{
				this._count += 1;
			}
			else
			{
				this._date = currentDate;
				this._count = 1;
			}

			this.Save();

			// The cap may just have been reached, so listeners are told to refresh what they show.
			ZEventManager.Instance.Send(GameEvents.ZGA_TryInformRvAvailability.Create());
		}

		public int GetRemainingCount()
		{
			// Examples: MaxTimes 5 with 3 views today gives 2. A new day gives 5. Unlimited gives
			// int.MaxValue. A missing row gives -1.
			var max = -1;

			var tableEntry = this.entry;
			if (tableEntry != null)
				max = tableEntry.MaxTimes;

			if (max == 0) // no limit
				return int.MaxValue;

			var currentDate = this.currentDate;
			if (currentDate == this._date)
				return max - this._count;
			else
				return max;
		}

		public void Load()
		{
			// Cleared first so that missing keys read as "no views counted", which
			// CanIncreaseCount treats as a fresh day.
			this._date = null;
			this._count = 0;

			// restore date
			var key = this.keyDate;
			if (PlayerPrefs.HasKey(key))
				this._date = PlayerPrefs.GetString(key);

			// restore count
			key = this.keyCount;
			if (PlayerPrefs.HasKey(key))
				this._count = PlayerPrefs.GetInt(key);
		}

		private void Save()
		{
			// Saving is called only from IncreaseCount, after _date is set, so a null date is
			// never written.
			PlayerPrefs.SetString(this.keyDate, this._date);
			PlayerPrefs.SetInt(this.keyCount, this._count);
		}

		private bool IsUnlockLevelMatched()
		{
			var tableEntry = this.entry;
			if (tableEntry == null)
				return false;

			// A missing row makes the kind unavailable at every level.
			return this.level >= tableEntry.UnlockLevel;
		}

		private bool CanUserWatch()
		{
			var tableEntry = this.entry;
			// Non-paying players can always watch. Paying players can watch only when the row
			// exists and PayPlayerOpen is 1.
			return !this.hasUserPaid || (this.hasUserPaid && tableEntry != null && tableEntry.PayPlayerOpen == 1);
		}
	}

	// -----------------------------------
	// RvTypeLevelChest

	private class RvTypeLevelChest : RvTypeBase
	{
		/// <summary>
		/// The level chest takes neither its reward nor its icon from the table. It skips the
		/// confirmation dialog and asks for the video straight away with a null extra.
		/// </summary>
		protected override RvType rvType { get { return RvType.levelChest; } }

		public override int GetRewardNumber()
		{
			return 0;
		}

		public override Sprite GetUiIcon()
		{
			return null;
		}

		public override void HandlePreShowRv(object extra)
		{
			ZEventManager.Instance.Send(GameEvents.ZGA_ShowRv.Create(this.rvType, null));
		}

		/// <summary>
		/// Unlike the base method, this only drops the active video and does not broadcast an
		/// availability refresh.
		/// </summary>
		public override void OnShowFailed(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			activeRvInfo.ResetRvInfo();
		}

		/// <summary>
		/// Counts the view and clears the active info at once. The chest pick is sent 0.5 seconds
		/// later through the timer manager with the "video" source tag.
		/// </summary>
		public override void HandlePreReward(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			this.IncreaseCount();

			activeRvInfo.ResetRvInfo();

			ZTimerManager.ScheduleTimedCallback(FennoDorRuntime.Instance.gameObject, 0.5f, () =>
			{
				ZEventManager.Instance.Send(GameEvents.DoPickAll.Create("video"));

				return true;
			});
		}
	}

	// -----------------------------------
	// RvTypeGem

	private class RvTypeGem : RvTypeBase
	{
		/// <summary>
		/// Keys for the persisted auto-show choice and for the gem amount drawn but not yet
		/// granted.
		/// </summary>
		private static readonly string KEY_AUTO_SHOW_NEXT = "zal.rtg.auto.show.next";
		private static readonly string KEY_GET_REWARD = "zal.rtg.get.reward";
		private static readonly int INVALID_REWARD = -1;

		// properties

		private bool _autoShowNext;
		/// <summary>
		/// Once a true value is stored, the getter rereads it whenever the cached field is false.
		/// The setter writes only true values, so assigning false changes the cache until the next
		/// read.
		/// </summary>
		private bool autoShowNext
		{
			get
			{
				if (this._autoShowNext)
					return true;

				if (PlayerPrefs.HasKey(ZAdLogic.RvTypeGem.KEY_AUTO_SHOW_NEXT))
					this._autoShowNext = Boolean.Parse(PlayerPrefs.GetString(ZAdLogic.RvTypeGem.KEY_AUTO_SHOW_NEXT));

				return this._autoShowNext;
			}

			set
			{
				this._autoShowNext = value;

				if (this._autoShowNext)
					PlayerPrefs.SetString(ZAdLogic.RvTypeGem.KEY_AUTO_SHOW_NEXT, this._autoShowNext.ToString());
			}
		}

		/// <summary>
		/// -1 means no amount is pending, and GetRewardNumber must draw a new one.
		/// </summary>
		private int _reward = ZAdLogic.RvTypeGem.INVALID_REWARD;

		protected override RvType rvType { get { return RvType.gem; } }

		/// <summary>
		/// A stored pending amount always wins, so the number shown in the dialog, the video params
		/// and the final grant stay the same across restarts.
		/// </summary>
		public override int GetRewardNumber()
		{
			// restore
			if (PlayerPrefs.HasKey(ZAdLogic.RvTypeGem.KEY_GET_REWARD))
				this._reward = PlayerPrefs.GetInt(ZAdLogic.RvTypeGem.KEY_GET_REWARD);

			if (this._reward != ZAdLogic.RvTypeGem.INVALID_REWARD)
				return this._reward;

			// generate new one
			var entry = this.entry;

			// Reward params 0 and 1 of the row bound the draw. The result is persisted at once,
			// and HandleReward clears it after the grant.
			var min = this.GetRewardParam(0);
			var max = this.GetRewardParam(1);
			this._reward = ZRandom.NextRandom(min, max+1);
			PlayerPrefs.SetInt(ZAdLogic.RvTypeGem.KEY_GET_REWARD, this._reward);

			return this._reward;
		}

		public override Sprite GetUiIcon()
		{
			return this.GetUiIcon(0);
		}

		public override void HandlePreShowRv(object extra)
		{
			// extra must be a boxed bool here, or the cast throws. true means the request came
			// from the icon, false means it came from elsewhere.
			var fromClickIcon = (bool)extra;
			if (fromClickIcon)
			{
				// An icon request with auto-show on goes straight to the video with watchAgain
				// false. Otherwise the confirmation dialog opens and carries the same flag.
				if (this.autoShowNext)
				{
					var param = new Dictionary<GameEvents.ZGA_ShowRv.Key, object>();
					param.Add(GameEvents.ZGA_ShowRv.Key.fromClickIcon, fromClickIcon);
					param.Add(GameEvents.ZGA_ShowRv.Key.watchAgain, false);
					param.Add(GameEvents.ZGA_ShowRv.Key.rewardNumber, this.GetRewardNumber());

					ZEventManager.Instance.Send(GameEvents.ZGA_ShowRv.Create(this.rvType, param));
				}
				else
				{
					var dialog = ZUIManager.Instance.PushDialog("Main_Video_Dailog") as ZMainVideoDialog;
					dialog.init(this.rvType, this.GetUiIcon(), this.GetRewardNumber(), this.GetRemainingCount(), true, extra);
				}
			}
			else
			{
				var dialog = ZUIManager.Instance.PushDialog("Main_Video_Dailog") as ZMainVideoDialog;
				dialog.init(this.rvType, this.GetUiIcon(), this.GetRewardNumber(), this.GetRemainingCount(), false, extra);
			}
		}

		public override void HandlePreReward(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			// extra is the key dictionary sent with ZGA_ShowRv and must contain rewardNumber. An
			// optional autoShowTime entry updates the auto-show choice for later icon taps.
			var extra = activeRvInfo.extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;
			if (extra.ContainsKey(GameEvents.ZGA_ShowRv.Key.autoShowTime))
				this.autoShowNext = (bool)extra[GameEvents.ZGA_ShowRv.Key.autoShowTime];
			var reward = (int)extra[GameEvents.ZGA_ShowRv.Key.rewardNumber];

			var dialog = ZUIManager.Instance.PushDialog("Main_Video_Reward_Dailog") as ZMainVideoRewardDialog;
			// The remaining count is shown minus one because this view is only counted later, in
			// HandleReward, when the player claims it.
			dialog.init(this.GetUiIcon(), reward, this.GetRemainingCount() - 1);
		}

		/// <summary>
		/// Runs when the reward dialog is claimed. It counts the view, grants the pending gems with
		/// an animation and clears the pending amount. With watchAgain it asks for another video
		/// 0.5 seconds later, keeping fromClickIcon and carrying a freshly drawn amount.
		/// </summary>
		public override void HandleReward(ZAdLogic.ActiveRvInfo activeRvInfo, bool watchAgain)
		{
			this.IncreaseCount();

			var extra = activeRvInfo.extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;
			var fromClickIcon = (bool)extra[GameEvents.ZGA_ShowRv.Key.fromClickIcon];
			var reward = (int)extra[GameEvents.ZGA_ShowRv.Key.rewardNumber];
			activeRvInfo.ResetRvInfo();

			ZEventManager.Instance.Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.GEM, reward, "gem_reward_video"));

			// Both the field and the key must go, because GetRewardNumber checks PlayerPrefs first
			// and would otherwise bring the old amount back.
			this._reward = ZAdLogic.RvTypeGem.INVALID_REWARD;
			PlayerPrefs.DeleteKey(ZAdLogic.RvTypeGem.KEY_GET_REWARD);

			if (watchAgain)
			{
				ZTimerManager.ScheduleTimedCallback(FennoDorRuntime.Instance.gameObject, 0.5f, () =>
				{
					var param = new Dictionary<GameEvents.ZGA_ShowRv.Key, object>();
					param.Add(GameEvents.ZGA_ShowRv.Key.fromClickIcon, fromClickIcon);
					param.Add(GameEvents.ZGA_ShowRv.Key.watchAgain, true);
					param.Add(GameEvents.ZGA_ShowRv.Key.rewardNumber, this.GetRewardNumber());

					ZEventManager.Instance.Send(GameEvents.ZGA_ShowRv.Create(this.rvType, param));

					return true;
				});
			}
		}
	}

	// -----------------------------------
	// RvTypeEnergy

	private class RvTypeEnergy : RvTypeBase
	{
		/// <summary>
		/// Energy uses reward param 0 and icon 0. HandlePreReward casts the active extra to int, so
		/// the ZGA_ShowRv extra for this kind must be the boxed reward number.
		/// </summary>
		protected override RvType rvType { get { return RvType.energy; } }

		public override int GetRewardNumber()
		{
			return this.GetRewardParam(0);
		}

		public override Sprite GetUiIcon()
		{
			return this.GetUiIcon(0);
		}

		public override void HandlePreShowRv(object extra)
		{
			var dialog = ZUIManager.Instance.PushDialog("Main_Video_Dailog") as ZMainVideoDialog;
			dialog.init(this.rvType, this.GetUiIcon(), this.GetRewardNumber(), this.GetRemainingCount(), false, null);
		}

		public override void HandlePreReward(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			this.IncreaseCount();

			// Read before ResetRvInfo and captured by the timer closure, which runs 0.1 seconds
			// later.
			var rewardNumber = (int)activeRvInfo.extra;
			activeRvInfo.ResetRvInfo();

			ZTimerManager.ScheduleTimedCallback(FennoDorRuntime.Instance.gameObject, 0.1f, () =>
			{
				ZEventManager.Instance.Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.ENERGY, rewardNumber, "gem_reward_video"));

				return true;
			});
		}
	}

	// -----------------------------------
	// RvTypeAddSteps

	private class RvTypeAddSteps : RvTypeBase
	{
		/// <summary>
		/// Uses index 0 of the row shared with addTime (param and icon). The ZGA_ShowRv extra must
		/// be the key dictionary holding rewardNumber and callback.
		/// </summary>
		protected override RvType rvType { get { return RvType.addSteps; } }

		public override int GetRewardNumber()
		{
			return this.GetRewardParam(0);
		}

		public override Sprite GetUiIcon()
		{
			return this.GetUiIcon(0);
		}

		public override void HandlePreShowRv(object extra)
		{
			var dialog = ZUIManager.Instance.PushDialog("Main_Video_Dailog") as ZMainVideoDialog;
			dialog.init(this.rvType, this.GetUiIcon(), this.GetRewardNumber(), this.GetRemainingCount(), false, extra);
		}

		public override void OnShowFailed(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			// The dictionary indexer throws if callback was never added. A null callback is simply
			// skipped before the base reset runs.
			var extra = activeRvInfo.extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;

			var callback = extra[GameEvents.ZGA_ShowRv.Key.callback] as Action<bool, int>;
			if (callback != null)
				callback(false, 0);

			base.OnShowFailed(activeRvInfo);
		}

		public override void HandlePreReward(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			this.IncreaseCount();

			// reward and callback are copied to locals before the reset, and the callback gets
			// (true, reward) 0.5 seconds after the close.
			var extra = activeRvInfo.extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;
			var reward = (int)extra[GameEvents.ZGA_ShowRv.Key.rewardNumber];
			var callback = extra[GameEvents.ZGA_ShowRv.Key.callback] as Action<bool, int>;
			activeRvInfo.ResetRvInfo();

			ZTimerManager.ScheduleTimedCallback(FennoDorRuntime.Instance.gameObject, 0.5f, () =>
			{
				if (callback != null)
					callback(true, reward);

				return true;
			});
		}
	}


	// -----------------------------------
	// RvTypeAddTime

	private class RvTypeAddTime : RvTypeBase
	{
		/// <summary>
		/// Same flow as addSteps, but reads reward param 1 and icon 1 of the shared row.
		/// </summary>
		protected override RvType rvType { get { return RvType.addTime; } }

		public override int GetRewardNumber()
		{
			return this.GetRewardParam(1);
		}

		public override Sprite GetUiIcon()
		{
			return this.GetUiIcon(1);
		}

		public override void HandlePreShowRv(object extra)
		{
			var dialog = ZUIManager.Instance.PushDialog("Main_Video_Dailog") as ZMainVideoDialog;
			dialog.init(this.rvType, this.GetUiIcon(), this.GetRewardNumber(), this.GetRemainingCount(), false, extra);
		}

		public override void OnShowFailed(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			// Reports failure to the requester as (false, 0) before the shared reset and the
			// availability broadcast.
			var extra = activeRvInfo.extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;

			var callback = extra[GameEvents.ZGA_ShowRv.Key.callback] as Action<bool, int>;
			if (callback != null)
				callback(false, 0);

			base.OnShowFailed(activeRvInfo);
		}

		public override void HandlePreReward(ZAdLogic.ActiveRvInfo activeRvInfo)
		{
			this.IncreaseCount();

			// Extra must be the key dictionary with rewardNumber and callback. Both are captured
			// before the reset so the delayed callback can still use them.
			var extra = activeRvInfo.extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;
			var reward = (int)extra[GameEvents.ZGA_ShowRv.Key.rewardNumber];
			var callback = extra[GameEvents.ZGA_ShowRv.Key.callback] as Action<bool, int>;
			activeRvInfo.ResetRvInfo();

			ZTimerManager.ScheduleTimedCallback(FennoDorRuntime.Instance.gameObject, 0.5f, () =>
			{
				if (callback != null)
					callback(true, reward);

				return true;
			});
		}
	}

	// for audio

	private class MusicController
	{
		/// <summary>
		/// Pauses music when start is called and resumes it at end or after TIME_OUT seconds. The
		/// timeout is checked by update, which ZAdLogic.Update calls every frame. end sends the
		/// resume event even when nothing was started.
		/// </summary>
		private readonly int TIME_OUT;
		private DateTime? m_startTime;

		public MusicController(int timeOut)
		{
			this.TIME_OUT = timeOut;
		}

		public void start()
		{
			this.m_startTime = ZTimeUtils.GetLocalStableDateTime();

			ZEventManager.Instance.Send(GameEvents.PauseMusic.Create(true, ZAudioLogic.WhereSwitchMusic.ad));
		}

		public void update()
		{
			// A null start time means no ad is in progress, so there is nothing to time out.
			if (this.m_startTime == null)
				return;

			var interval = ZTimeUtils.GetLocalStableDateTime() - this.m_startTime.Value;
			// Example: with TIME_OUT 30, the music is still held at 29.5 seconds and resumed on
			// the first frame at 30 seconds or later.
			if (interval.TotalSeconds < this.TIME_OUT)
				return;

			this.end();
		}

		public void end()
		{
			this.m_startTime = null;
			ZEventManager.Instance.Send(GameEvents.PauseMusic.Create(false, ZAudioLogic.WhereSwitchMusic.ad));
		}
	}

	/// <summary>
	/// Set before the app loses focus on purpose. The next resume then only clears it and skips the
	/// return-game interstitial.
	/// </summary>
	public enum LEAVING_APPLICATION_REASON
	{
		PAUSE_FOR_RATING = 0,
		PAUSE_FOR_FBLOGIN,
		PAUSE_FOR_AD,
		PAUSE_FOR_IAP,
		PAUSE_FOR_CONTACTUS,
		PAUSE_FOR_UNKNOWN,
	}

	public static void SetLeavingApplicationReason(LEAVING_APPLICATION_REASON reason)
	{
		ms_PauseReason = reason;
	}

	public static void ClearLeavingApplicationReason(LEAVING_APPLICATION_REASON reason)
	{
		// Clears the reason only if it is still this one, so a reason set later by other code is
		// not lost.
		if(ms_PauseReason == reason)
		{
			ms_PauseReason = LEAVING_APPLICATION_REASON.PAUSE_FOR_UNKNOWN;
		}
	}

	public enum SHOW_AD_RESULT
	{
		SAR_OK,            //OK
		SAR_NOAD,          //未获取到广告，无广告
		SAR_INTERNALERROR, //内部错误
		SAR_CONDITIONNOTMATCH, //不满足展示条件
	}
#region LifeCircle and Init

	public const string INTERSTITIAL_SLOT_LOGIN = "login";
	public const string INTERSTITIAL_SLOT_SWITCH_ROOM = "switch_room";
	public const string INTERSTITIAL_SLOT_LEVEL_COMPLETE = "level_complete";
	public const string INTERSTITIAL_SLOT_LEVEL_FAILED = "level_failed";
	public const string INTERSTITIAL_SLOT_TEST = "test";
	/// <summary>
	/// Static, so the reason survives regardless of which instance set it. PAUSE_FOR_UNKNOWN acts
	/// as the "none" value.
	/// </summary>
	private static LEAVING_APPLICATION_REASON ms_PauseReason = LEAVING_APPLICATION_REASON.PAUSE_FOR_UNKNOWN;

	/// <summary>
	/// Time of the last background pause, compared with InterstitialAdsBackstageCd on resume.
	/// </summary>
	private DateTime _lastPauseTime;
	/// <summary>
	/// Finish callback of the one interstitial currently shown. It runs once on close and is then
	/// dropped.
	/// </summary>
	private Action _onAdFinish;
	/// <summary>
	/// Cached copy of the persisted remove-ads prompt time. It stays null until first needed.
	/// </summary>
	private DateTime? _removeAdDialogShowTime;
	/// <summary>
	/// Starts at 0, so the first Update already checks the network.
	/// </summary>
	private float _leftTimeToCheckNetworkReachability;

	private const string INTERSTITIAL_SLOT_RETURN_GAME = "return_game";
	private const string PLATFORM_IOS = "ios";
	private const string PLATFORM_ANDROID = "android";
	private const string KEY_REMOVE_AD_DIALOG_SHOW_TIME = "zal.remove.ad.dialg.show.time";
	private const string KEY_SWITCH_ROOM_CD_START_TIME = "zal.switch.room.cd.time";
	private const float CHECK_NETWORK_REACHABILITY_INTERVAL = 1f;
	/// <summary>
	/// Seconds before music is resumed anyway, in case the close callback for a rewarded video
	/// never arrives.
	/// </summary>
	private const int TIME_OUT_FOR_PUASE_MUSIC_CAUSED_BY_RV = 30;
	private const int TIME_OUT_FOR_PAUSE_MUSIC_CAUSED_BY_INTERSTITIAL = 10;

	private ActiveRvInfo _activeRvInfo = new ActiveRvInfo();
	/// <summary>
	/// Starts as true, so being offline at launch is reported on the first check and being online
	/// is not.
	/// </summary>
	private bool _networkReachable = true;

	/// <summary>
	/// Daily RV counts are loaded before the SDK starts, since a load event can trigger
	/// InformRvAvailability, which reads them.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		InitializeRvTypes();
		InitializeAd();
		InitializeSwitchRoomCdStartTime();
	}

	/// <summary>
	/// The network is polled once per CHECK_NETWORK_REACHABILITY_INTERVAL second. Both music
	/// timeouts are checked every frame.
	/// </summary>
	private void Update()
	{
		_leftTimeToCheckNetworkReachability -= Time.deltaTime;
		if (_leftTimeToCheckNetworkReachability < 0f) {
			_leftTimeToCheckNetworkReachability = CHECK_NETWORK_REACHABILITY_INTERVAL;
			CheckNetworkReachability();
		}

		_rvMusicController.update();
		_interstitialMusicController.update();

	}

	private ZTableGameConfig.Entry gameConfig
	{
		get
		{
			// All ad switches and cooldowns come from game config row 1, read again on each
			// access.
			return ZTableManager.Instance.GetGameConfigByID(1);
		}
	}

	private bool isPurchaseRemoveAdsModeOn
	{
		get
		{
			return gameConfig.PurchaseRemoveAds == 1;
		}
	}

	private void OnApplicationPause(bool paused)
	{
		// The SDK is told about every pause and resume before any of this class's own logic runs.
		ZAd.Instance.OnApplicationPause(paused);

		if (paused) {
			_lastPauseTime = ZTimeUtils.GetLocalStableDateTime();
		} else {
			// show reasons are pause, iap...
			if (ms_PauseReason != LEAVING_APPLICATION_REASON.PAUSE_FOR_UNKNOWN) {
				ms_PauseReason = LEAVING_APPLICATION_REASON.PAUSE_FOR_UNKNOWN;
				return;
			}

			ShowReturnGameInterstitial();
		}
	}
#endregion



	bool _isShowingStory;

	protected override void registerEvents()
	{
		var ec = GetEventComp();

		ec.Listen<ZAdInterShowEvent>(e =>
		{
			if(e.IsSuccess)
			{
				// Showing an interstitial may itself put the app in the background. Marking it as
				// the reason stops the resume from starting a second, return-game interstitial.
				SetLeavingApplicationReason(LEAVING_APPLICATION_REASON.PAUSE_FOR_AD);
			}
		});

		ec.Listen<GameEvents.ZGA_TryShowBanner>(e => {
				tryShowBanner(e.prefabName, e.onShowSuccess);
		});

		ec.Listen<GameEvents.ZGA_HideBanner>(e => {
				hideBanner();
		});

		// When nothing shows, onFinish runs at once so callers never wait. When an ad does show,
		// it is held until ZAdInterClosedEvent and replaces any callback held before.
		ec.Listen<GameEvents.ZGA_ShowInterstitial>(e => {
				SHOW_AD_RESULT result = ShowInterstitial(e.adSlot);
				if (result == SHOW_AD_RESULT.SAR_OK) {
					_onAdFinish = e.onFinish;
				} else if (e.onFinish != null) {
					e.onFinish();
				}
		});

		// Close handling: run the held finish callback once, start the switch-room cooldown if one
		// is pending, maybe offer remove-ads, then resume music.
		ec.Listen<ZAdInterClosedEvent>(e => {
				if (_onAdFinish != null) {
					_onAdFinish();
					_onAdFinish = null;
				}
				// maintan the switch room cd, some android callback come very late
				HandleSwitchRoomCdStartTime();
				HandleRemoveAdDialog();
				_interstitialMusicController.end();
			});


		ec.Listen<GameEvents.FirstEnterMain>(e =>{
				// The login interstitial is sent 0.15 seconds after the first entry to the main
				// screen rather than during it.
				ZTimerManager.ScheduleTimedCallback(gameObject, 0.15F, delegate{
							ec.Send(GameEvents.ZGA_ShowInterstitial.Create(INTERSTITIAL_SLOT_LOGIN));
							return true;
						});
		});

		ec.Listen<GameEvents.ZGA_AddTestAdmobBannerAd>(e => {
				ZAd.Instance.AddReadyToLoadBannerInstance(GetTestAdmobBannerAdUnitItem());
		});

		ec.Listen<GameEvents.ZGA_DumpAdInfo>(e => {
				// Debug dump: the SDK's ad report is wrapped in markers, logged, and sent to the
				// debug value display.
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("\n===- Ads Information -===");
				sb.Append(ZAd.Instance.DumpDebugAdInfo());
				sb.AppendLine("===- The End -===");
				var adsInfo = sb.ToString();

				Debug.Log(adsInfo);
				GetEventComp().Send(GameEvents.DebugSetValue.Create("the ads info as below", adsInfo));
			});

		// for rv

		ec.Listen<ZRewardAdLoaded>(e => {
			this.OnRvLoaded();
		});

		ec.Listen<ZRewardAdClosed>(e => {
			this.OnRvClosed();
		});

		ec.Listen<ZRewardAdFinishWithReward>(e => {
			this.OnRvRewarded();
		});

		ec.Listen<GameEvents.ZGA_CheckRvAvailability>(e => {
			this.CheckRvAvailability(e.rvType, e.handleAvailability);
		});

		ec.Listen<GameEvents.ZGA_TryInformRvAvailability>(e =>{
			InformRvAvailability();
		});

		ec.Listen<GameEvents.ZGA_TryShowRv>(e => {
			TryShowRv(e.rvType, e.extra);
		});

		ec.Listen<GameEvents.ZGA_ShowRv>(e => {
			ShowRv(e.rvType, e.extra);
		});


		ec.Listen<GameEvents.ZGA_ClaimRvGemRewards>(e => {
			ClaimRvReward(e.watchAgain);
		});

		// A purchase can turn the player into a payer, which hides banners and can change the
		// payer rule for each RV kind.
		ec.Listen<GameEvents.IAP_PurchaseSuccessFinal>(e => {
			hideBanner();
			InformRvAvailability();
		});

		ec.Listen<GameEvents.StoryStart>(e=>
				{
				// While a story runs, IsInterstitialEnabled refuses every interstitial.
				_isShowingStory = true;
				});

		ec.Listen<GameEvents.StoryEnd>(e=>
				{
				_isShowingStory = false;
				});
	}

	/// <summary>
	/// Returns null instead of throwing for a type without a row ID. RvTypeBase.entry treats null
	/// as "no table row".
	/// </summary>
	private static String GetEntryIdFromRvType(RvType rvType)
	{
		String id = null;

		if (RV_TYPE_TO_ENTRY_ID.ContainsKey(rvType))
			id = RV_TYPE_TO_ENTRY_ID[rvType];

		return id;
	}

	/// <summary>
	/// Returns null instead of throwing for a type without a handler.
	/// </summary>
	private static RvTypeBase GetRvType(RvType rvType)
	{
		RvTypeBase ret = null;

		if (RV_TYPE.ContainsKey(rvType))
			ret = RV_TYPE[rvType];

		return ret;
	}

	// functions

	private SHOW_AD_RESULT ShowReturnGameInterstitial()
	{
		// If the app has never been paused, _lastPauseTime is DateTime.MinValue and the interval
		// is huge. Example: with a cooldown of 60 seconds, returning after 45 seconds shows
		// nothing.
		var interval = (ZTimeUtils.GetLocalStableDateTime() - this._lastPauseTime).TotalSeconds;
		if (interval < this.gameConfig.InterstitialAdsBackstageCd) {
			Debug.LogFormat("[ZAdLogic.ShowReturnGameInterstitial]: interstitial is disabled. configured ad interval: ({0}), real ad interval: ({1})", this.gameConfig.InterstitialAdsBackstageCd, interval);
			return SHOW_AD_RESULT.SAR_CONDITIONNOTMATCH;
		}
		// the facebook social logic needs to return app to check login status
		if (ZSocialManagerFB.Instance.Binding) {
			Debug.LogFormat("[ZAdLogic.ShowReturnGameInterstitial]: the player is binding the facebook, so the interstitial will not be shown.");
			return SHOW_AD_RESULT.SAR_CONDITIONNOTMATCH;
		}
		// Sent as an event, not called directly, so the show goes through the ZGA_ShowInterstitial
		// listener and its finish handling.
		GetEventComp().Send(GameEvents.ZGA_ShowInterstitial.Create(INTERSTITIAL_SLOT_RETURN_GAME));
		return SHOW_AD_RESULT.SAR_OK;
	}

	private SHOW_AD_RESULT ShowInterstitial(string timing)
	{
		// Any exception from the checks or the SDK is turned into SAR_INTERNALERROR instead of
		// propagating.
		try {
			if (!IsInterstitialEnabled(timing)) {
				Debug.LogWarning("[ZAdLogic.ShowInterstitial]: interstitial is not enabled");
				return SHOW_AD_RESULT.SAR_CONDITIONNOTMATCH;
			}

			bool result = ZAd.Instance.ShowInterAd(timing, ZBiLogic.basicAdBiInfo);
			if (result) {
				Debug.Log("[ZAdLogic:ShowInterstitial]: showing interstitial succeeds.");
				// Only flags the cooldown here. HandleSwitchRoomCdStartTime starts it when the ad
				// closes.
				if (timing == INTERSTITIAL_SLOT_SWITCH_ROOM) {
					_needSetSwitchRoomCdStartTime = true;
				}
				_interstitialMusicController.start();
				return SHOW_AD_RESULT.SAR_OK;
			} else {
				return SHOW_AD_RESULT.SAR_NOAD;
			}
		} catch (Exception) {
			return SHOW_AD_RESULT.SAR_INTERNALERROR;
		}
	}

	/// <summary>
	/// Checks run in order: story running, paying player with remove-ads mode, negative ShowAdLevel
	/// (disabled), player below ShowAdLevel, then the switch-room cooldown for that slot alone.
	/// </summary>
	public bool IsInterstitialEnabled(string timing)
	{
		if (_isShowingStory)
		{
			Debug.Log("[ZAdLogic.IsInterstitialEnabled]: a story is running, so we block the interstitial.");
			return false;
		}
		if (hasUserPaid() && isPurchaseRemoveAdsModeOn) {
			Debug.Log("[ZAdLogic.IsInterstitialEnabled]: the user has paid in the game and the purchase-remove-ads mode is on.");
			return false;
		}
		int showAdLevel = gameConfig.ShowAdLevel;
		if (showAdLevel < 0) {
			Debug.LogFormat("[ZAdLogic.IsInterstitialEnabled]: the interstitial is disabled. showAdLevel: {0}", showAdLevel);
			return false;
		}
		if (FennoDorRuntime.Instance.userData.GetLevel() < showAdLevel) {
			Debug.LogFormat("[ZAdLogic.IsInterstitialEnabled]: the interstitial is disabled. showAdLevel: {0}, level: {1}", showAdLevel, FennoDorRuntime.Instance.userData.GetLevel());
			return false;
		}
		if (timing == INTERSTITIAL_SLOT_SWITCH_ROOM && IsInSwitchRoomCdTime()) {
			return false;
		}
		return true;
	}

	private void tryShowBanner(string prefabName, Action onShowSuccess)
	{
		Debug.LogFormat("[ZAdLogic.tryShowBanner]: prefabName: {0}.", prefabName);

		// Same payer and level gates as interstitials, using ShowBannerLevel.
		if (hasUserPaid() && isPurchaseRemoveAdsModeOn) {
			Debug.Log("[ZAdLogic.tryShowBanner]: the user has paid in the game and the purchase-remove-ads mode is on.");
			return;
		}
		int showBannerLevel = gameConfig.ShowBannerLevel;
		if (showBannerLevel < 0) {
			Debug.LogFormat("[ZAdLogic.tryShowBanner]: the banner is disabled. showBannerLevel: {0}", showBannerLevel);
			return;
		}
		if (FennoDorRuntime.Instance.userData.GetLevel() < showBannerLevel) {
			Debug.LogFormat("[ZAdLogic.tryShowBanner]: the banner is disabled. showBannerLevel: {0}, level: {1}", showBannerLevel, FennoDorRuntime.Instance.userData.GetLevel());
			return;
		}

		// The banner shows only for dialogs listed in the banner table. An unlisted prefab name
		// actively hides any banner already shown.
		List<ZTableAdsBanner.Entry> adsBannerList = ZTableManager.Instance.GetAdsBanner().entries;
		bool isValidPrefabName = false;
		foreach (ZTableAdsBanner.Entry e in adsBannerList) {
			if (e.UiDialog == prefabName) {
				isValidPrefabName = true;
				break;
			}
		}
		if (!isValidPrefabName) {
			Debug.LogFormat("[ZAdLogic.tryShowBanner]: prefab ({0}) is invalid", prefabName);
			ZAd.Instance.HideBanner();
		} else{
			// onShowSuccess runs only when the SDK reports that the banner was shown.
			bool showSuccess = ZAd.Instance.ShowBanner();
			Debug.LogFormat("[ZAdLogic.tryShowBanner]: show banner {0}", showSuccess? "true":"false");
			if (showSuccess && onShowSuccess != null) {
				onShowSuccess();
			}
		}
	}

	private void hideBanner()
	{
		ZAd.Instance.HideBanner();
	}

	private bool hasUserPaid()
	{
		return FennoDorRuntime.Instance.userData.iapData.IsPaidUser();
	}


	private void InitializeAd()
	{
		// Builds the SDK start-up config from network IDs, the group ID and the table-driven unit
		// list, then starts ZAd. Banner tracking params are set after Init.
		ZAdInitConfig config = new ZAdInitConfig();

		config.AdMediationServerUrl = GetMediationServerUrl();

		config.UnityGameID = GetUnityGameId();
		config.VungleAppID = GetVungleAppId();
		config.FBAppID = GetFbAppId();
		config.AdmobAppID = GetAdmobAppId();
		config.InMobiAccountID = GetInmobiAccountId();
		config.AolSiteID = GetAolSiteId();

		config.AdGroupID = GetAdGroupId();

		config.Conf = GetAdConfigurationFromTable();

		ZAd.Instance.Init(config);

		Dictionary<string, object> param = new Dictionary<string, object>() {
			{"buildEnv", FennoDorConfig.BuildEnv}
		};
		ZAd.Instance.SetBannerTrackingParams(param);
	}

	private string GetMediationServerUrl()
	{
		string mediationServerUrl = null;
		mediationServerUrl = "https://ad-mediation.example/api/floors";

		return mediationServerUrl;
	}

	private string GetUnityGameId()
	{
		string unityGameId = null;
		unityGameId = "YOUR_UNITY_GAME_ID";

		return unityGameId;
	}

	private string GetVungleAppId()
	{
		string appId = null;
		appId = "YOUR_VUNGLE_APP_ID";


		return appId;
	}

	private string GetFbAppId()
	{
		return "YOUR_FACEBOOK_APP_ID";
	}

	private string GetAdmobAppId()
	{
		string appId = null;
		appId = "YOUR_ADMOB_APP_ID";

		return appId;
	}

	private string GetInmobiAccountId()
	{
		return "YOUR_INMOBI_ACCOUNT_ID";
	}

	private string GetAolSiteId()
	{
		string appId = null;
		appId = "YOUR_AOL_SITE_ID";


		return appId;
	}

	private int GetAdGroupId()
	{
		return 0;
	}

	/// <summary>
	/// Table rows become SDK entries. Rows that fail to convert or belong to another platform are
	/// skipped. A GroupId below 0 applies to every group. With group 0, rows with GroupId -1 or 0
	/// are kept and a row with 2 is dropped.
	/// </summary>
	private Configuration GetAdConfigurationFromTable()
	{
		int groupId = GetAdGroupId();
		Debug.LogFormat("Building conf from ad config table, feature group id: {0}", groupId);

		Configuration conf = new Configuration();
		var entryList = ZTableManager.Instance.GetAdConfig().entries;
		foreach (ZTableAdConfig.Entry tableEntry in entryList)
		{
			Configuration.Entry entry = GetAdConfigurationEntryFromTableEntry(tableEntry);
			if (entry == null || !entry.IsCurrentPlatform)
				continue;
			if (entry.GroupId >= 0 && entry.GroupId != groupId)
				continue;
			conf.entries.Add(entry);
		}
		return conf;
	}

	private Configuration.Entry GetAdConfigurationEntryFromTableEntry(ZTableAdConfig.Entry tableEntry)
	{
		// Any conversion error, such as an unknown ad type string, is logged and turned into null,
		// which the caller skips.
		try
		{
			Configuration.Entry entry = new Configuration.Entry();

			entry.AdType = Configuration.StringToAdType(tableEntry.AdType);
			entry.GroupId = tableEntry.GroupId;
			entry.AdUnit = tableEntry.Unit;
			entry.Ecpm = tableEntry.ReferenceEcpm;
			entry.IsBidding = (tableEntry.IsBidding == 1);
			entry.IsInitFloor = (tableEntry.IsInitFloor == 1);
			entry.Partner = tableEntry.Partner;
			entry.Platform = tableEntry.Platform;
			entry.RetryCount = tableEntry.RetryCount;
			entry.CacheLimitation = tableEntry.CacheLimitation;
			return entry;
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
			return null;
		}
	}

	private ZAdUnitItem GetTestAdmobBannerAdUnitItem()
	{
		return this.GetTestAdmobAdUnitItem(ZADTYPE.BANNER);
	}

	private ZAdUnitItem GetTestAdmobInterstitialAdUnitItem()
	{
		return this.GetTestAdmobAdUnitItem(ZADTYPE.INTERSTITIAL);
	}

	/// <summary>
	/// Builds a fixed test unit for the given ad type, with zero eCPM, no bidding, no cache limit,
	/// this build's group and the fixed platform, and converts it with ToAdUnitItem.
	/// </summary>
	private ZAdUnitItem GetTestAdmobAdUnitItem(ZADTYPE adType)
	{
		Configuration.Entry entry = new Configuration.Entry();

		entry.AdType = adType;
		entry.GroupId = GetAdGroupId();
		entry.AdUnit = GetTestAdmobUnitId(adType);
		entry.Ecpm = 0f;
		entry.IsBidding = false;
		entry.IsInitFloor = true;
		entry.Partner = "admob";
		entry.Platform = GetPlatform();
		entry.RetryCount = TIME_OUT_FOR_PAUSE_MUSIC_CAUSED_BY_INTERSTITIAL;
		entry.CacheLimitation = -1;

		return entry.ToAdUnitItem();
	}

	private string GetPlatform()
	{
		// The fixed platform value used for test units, whatever the device.
		string platform = null;
		platform = PLATFORM_ANDROID;
		return platform;
	}

	private string GetTestAdmobUnitId(ZADTYPE adType)
	{
		string unitId = null;

		// Types without a listed test unit get a placeholder ID string instead of null.
		switch (adType)
		{
			case ZADTYPE.BANNER:
				unitId = "ca-app-pub-3940256099942544/6300978111";
				break;
			case ZADTYPE.INTERSTITIAL:
				unitId = "ca-app-pub-3940256099942544/1033173712";
				break;
			case ZADTYPE.REWARD_VIDEO:
				unitId = "ca-app-pub-3940256099942544/5224354917";
				break;
			default:
				unitId = "invalid_admob_unit_id";
				break;
		}

		return unitId;
	}

	// remove ad logic

	private void HandleRemoveAdDialog()
	{
		// The very first interstitial close only records the time, so the prompt waits a full
		// cooldown after that.
		if (!PlayerPrefs.HasKey(KEY_REMOVE_AD_DIALOG_SHOW_TIME))
		{
			UpdateRemoveAdDialogShowTime();
			return;
		}
		// The prompt appears only when the main screen is on top; otherwise the check waits for a
		// later close.
		if (ZUIManager.Instance.GetTop().dialogName != "Main_Dialog")
			return;
		if (_removeAdDialogShowTime == null)
			_removeAdDialogShowTime = DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString(KEY_REMOVE_AD_DIALOG_SHOW_TIME)));
		// The time is stored as DateTime.ToBinary text. Example: with RemoveAdsGuideCd 3600, a
		// close 3601 seconds after the last prompt shows it again and resets the time.
		if ((int)(ZTimeUtils.GetLocalStableDateTime() - _removeAdDialogShowTime.Value).TotalSeconds > gameConfig.RemoveAdsGuideCd)
		{
			UpdateRemoveAdDialogShowTime();

			ZMainRemoveAdDialog dialog = ZUIManager.Instance.PushDialog("Main_Remove_Ad_Dialog") as ZMainRemoveAdDialog;
			dialog.Init();
		}
	}

	private void UpdateRemoveAdDialogShowTime()
	{
		_removeAdDialogShowTime = ZTimeUtils.GetLocalStableDateTime();
		PlayerPrefs.SetString(KEY_REMOVE_AD_DIALOG_SHOW_TIME, _removeAdDialogShowTime.Value.ToBinary().ToString());
	}

	// for rv

	private void OnRvLoaded()
	{
		// A freshly loaded video can make kinds available, so every kind is recomputed and
		// broadcast.
		this.InformRvAvailability();
	}

	private void OnRvClosed()
	{
		// Music resumes on every close, even a duplicate or one with no active video.
		this._rvMusicController.end();

		// Skips the case with no tracked video and repeated close callbacks for the same video.
		if (!this._activeRvInfo.valid || this._activeRvInfo.closed)
			return;

		this._activeRvInfo.close();
		this.InformRvAvailability();

		var timeCost = ZTimeUtils.GetLocalStableDateTime() - this._activeRvInfo.showTime;
		// Counts as a failure only if there was no reward callback and the close came under 15
		// seconds after ShowRv. Example: closed at 20 seconds with no reward event still goes to
		// HandlePreReward.
		if (!this._activeRvInfo.rewarded && timeCost.TotalSeconds < 15)
		{
			this.OnShowRvFailed();
			return;
		}


		if (!ZAdLogic.RV_TYPE.ContainsKey(this._activeRvInfo.type))
		{
			this._activeRvInfo.ResetRvInfo();
			return;
		}

		ZAdLogic.RV_TYPE[this._activeRvInfo.type].HandlePreReward(this._activeRvInfo);
	}

	private void OnRvRewarded()
	{
		// Records the reward once. OnRvClosed then passes the active info to the kind's
		// HandlePreReward even when it closes early.
		if (!this._activeRvInfo.valid || this._activeRvInfo.rewarded)
			return;

		this._activeRvInfo.reward();
	}

	private void OnShowRvFailed()
	{
		// Falls through silently when the active type has no handler. In that case the active info
		// is not reset here.
		if (ZAdLogic.RV_TYPE.ContainsKey(this._activeRvInfo.type))
			ZAdLogic.RV_TYPE[this._activeRvInfo.type].OnShowFailed(this._activeRvInfo);
	}

	private void CheckRvAvailability(RvType rvType, Action<bool> handleAvailability)
	{
		// A missing callback or an unknown type gives no answer at all rather than false.
		if (handleAvailability == null)
			return;

		if (!ZAdLogic.RV_TYPE.ContainsKey(rvType))
			return;

		var answer = ZAdLogic.RV_TYPE[rvType].IsAvailable();
		handleAvailability(answer);
	}

	private void TryShowRv(RvType rvType, object extra)
	{
		if (!ZAdLogic.RV_TYPE.ContainsKey(rvType))
			return;

		ZAdLogic.RV_TYPE[rvType].HandlePreShowRv(extra);
	}

	private void ShowRv(RvType rvType, object extra)
	{
		// Tracked before showing, so reward and close callbacks from the SDK find the active info.
		this._activeRvInfo.NewRvInfo(rvType, extra);

		var biInfo = this. GetShowRvBiInfo(rvType, extra);

		// If the SDK refuses to show, the kind's failure path runs at once and music is not
		// paused.
		var success = ZAd.Instance.ShowRVAd(ZAdLogic.RV_TYPE_TO_SLOT[rvType], biInfo);
		if (success)
			this._rvMusicController.start();
		else
			this.OnShowRvFailed();
	}

	private void ClaimRvReward(bool watchAgain)
	{
		// Other kinds have already reset the active info in HandlePreReward, so in practice only
		// the gem kind gets past this check.
		if (!this._activeRvInfo.valid)
			return;

		if (!ZAdLogic.RV_TYPE.ContainsKey(this._activeRvInfo.type))
		{
			this._activeRvInfo.ResetRvInfo();
			return;
		}

		ZAdLogic.RV_TYPE[this._activeRvInfo.type].HandleReward(this._activeRvInfo, watchAgain);
	}

	/// <summary>
	/// Recomputes every kind's IsAvailable and sends the full map in one event.
	/// </summary>
	private void InformRvAvailability()
	{
		var param = new Dictionary<RvType, bool>();
		foreach (var pair in ZAdLogic.RV_TYPE)
			param[pair.Key] = pair.Value.IsAvailable();

		GetEventComp().Send(GameEvents.ZGA_InformRvAvailability.Create(param));
	}
#region for rv

	//于Awake()中调用
	private void InitializeRvTypes()
	{
		// Restores each kind's date and count from PlayerPrefs. Awake calls it before the SDK
		// starts.
		foreach (var rvType in ZAdLogic.RV_TYPE)
			rvType.Value.Load();
	}


	private void CheckNetworkReachability()
	{
		// Only a change is broadcast. The first call after launch is silent when online because
		// _networkReachable starts as true.
		var networkReachable = Application.internetReachability != NetworkReachability.NotReachable;
		if (this._networkReachable == networkReachable)
			return;

		this._networkReachable = networkReachable;
		this.GetEventComp().Send(GameEvents.ZGA_NetworkReachabilityChanged.Create(this._networkReachable));
	}

#endregion

	// bi info

	private Dictionary<string, string> GetShowRvBiInfo(RvType rvType, object extra)
	{
		// Starts from the basic ad BI info. Only the gem kind adds fields: reason is "common" for
		// an icon tap and "shop" otherwise, and watchAgain is added as text.
		var info = ZBiLogic.basicAdBiInfo;

		if (rvType == RvType.gem)
		{
			var param = extra as Dictionary<GameEvents.ZGA_ShowRv.Key, object>;
			if (param != null)
			{
				if (param.ContainsKey(GameEvents.ZGA_ShowRv.Key.fromClickIcon))
				{
					var fromClickIcon = (bool)param[GameEvents.ZGA_ShowRv.Key.fromClickIcon];
					info["reason"] = fromClickIcon ? "common" : "shop";
				}

				if (param.ContainsKey(GameEvents.ZGA_ShowRv.Key.watchAgain))
				{
					var watchAgain = (bool)param[GameEvents.ZGA_ShowRv.Key.watchAgain];
					info["watchAgain"] = watchAgain.ToString();
				}
			}
		}

		return info;
	}

	// switch room cd

	private DateTime? _switchRoomCdStartTime;
	/// <summary>
	/// Set when a switch-room interstitial shows and cleared when it closes, so the cooldown starts
	/// at the close.
	/// </summary>
	private bool _needSetSwitchRoomCdStartTime;

	private void InitializeSwitchRoomCdStartTime()
	{
		// The stored start time is DateTime.ToBinary text. With no stored value there is no
		// cooldown.
		if (PlayerPrefs.HasKey(KEY_SWITCH_ROOM_CD_START_TIME))
			_switchRoomCdStartTime = DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString(KEY_SWITCH_ROOM_CD_START_TIME)));
		else
			this._switchRoomCdStartTime = null;
	}

	private void HandleSwitchRoomCdStartTime()
	{
		// Only the close of a switch-room interstitial starts a new cooldown. Other closes leave
		// it as it is.
		if (!this._needSetSwitchRoomCdStartTime) {
			return;
		}
		this._needSetSwitchRoomCdStartTime = false;
		_switchRoomCdStartTime = ZTimeUtils.GetLocalStableDateTime();
		PlayerPrefs.SetString(KEY_SWITCH_ROOM_CD_START_TIME, _switchRoomCdStartTime.Value.ToBinary().ToString());
	}

	private bool IsInSwitchRoomCdTime()
	{
		if (_switchRoomCdStartTime == null)
			return false;
		DateTime now = ZTimeUtils.GetLocalStableDateTime();
		// Example: with InterstitialAdsChangeRoomCd 300, a request 120 seconds after the last
		// close is blocked. One at exactly 300 seconds is also blocked, because the comparison
		// includes the limit.
		return ((now - _switchRoomCdStartTime.Value).TotalSeconds <= gameConfig.InterstitialAdsChangeRoomCd);
	}

	// music pause controller

	private MusicController _rvMusicController = new MusicController(TIME_OUT_FOR_PUASE_MUSIC_CAUSED_BY_RV);
	/// <summary>
	/// Field initializers create both controllers before Awake, so Update can always poll them. The
	/// RV one waits 30 seconds and the interstitial one 10.
	/// </summary>
	private MusicController _interstitialMusicController = new MusicController(TIME_OUT_FOR_PAUSE_MUSIC_CAUSED_BY_INTERSTITIAL);

}
