/*
 * Runs the seven-day login reward. It keeps the menu button's badge and visibility in step with
 * sevenDaysData, grants and claims unlocked rewards when the player collects them, and answers the
 * pop-dialog queue. All wiring is done in registerEvents, whose handlers capture the data object
 * fetched at registration.
 */
using System;
using System.Linq;
using UnityEngine;

public class ZSevenDaysRewardLogic : ZLogicBase
{
	bool _hasShowedDialog = false;
	int _lastShowDialogDate;
	public const string SHOWN_KEY = "seven_days_pop_date";

	private void NotifyNewReward()
	{
		var data = Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData;
		ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.SEVEN_DAYS, IsUnlocked() && data.HasNewReward());
		GetEventComp().NotifyProperty<GameEvents.SevenRewardHasNew>();
	}

	private void NotifyButtonVisible()
	{
		ZMenuButtonManager.Instance.SetVisible(ZMenuButtonManager.MenuButtonId.SEVEN_DAYS, IsButtonVisible());
	}

	protected override void registerEvents()
	{
		// The last auto-show date, as a ZTimeUtils.TimeToDateInt value; it is 0 when nothing is
		// stored.
		_lastShowDialogDate = PlayerPrefs.GetInt(SHOWN_KEY, 0);
		var ec = GetEventComp();
		var data = Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData;

		ec.DefineProperty<GameEvents.SevenRewardHasNew>(() => GameEvents.SevenRewardHasNew.Create(IsUnlocked() && data.HasNewReward()));

		ec.Listen<GameEvents.LoginFinished>(evt =>
		{
			NotifyNewReward();
			NotifyButtonVisible();
			GetEventComp().NotifyProperty<GameEvents.SevenRewardHasNew>();
			Debug.LogFormat("seven data: {0}", data.ToJson().ToString());
		});
		ec.Listen<GameEvents.GameToHome>(evt => { });
		ec.Listen<GameEvents.SevenRewardReceive>(evt =>
		{
			// With nothing to claim, only the badge is refreshed.
			if (!data.HasNewReward())
			{
				NotifyNewReward();
				return;
			}
			var rewards = ZTableManager.Instance.Get7daysLogin().entries;
			// Grants days from lastGotDays up to, but not including, lastUnlockDays, using the day
			// as the table index. For example, got 2 and unlocked 4 grants entries 2 and 3. The
			// loop stops early if the table has fewer entries.
			for (int i = data.lastGotDays; i < data.lastUnlockDays; ++i)
			{
				Transform trans = null;
				if (evt.getTransCallback != null)
					trans = evt.getTransCallback(i);
				if (i >= rewards.Count)
					break;
				var reward = rewards[i];
				ec.Send(GameEvents.UserAddItemWithAnim.Create(reward.ItemId, reward.ItemNum, "seven_login", trans.position));
				var item = ZTableManager.Instance.GetItemByID(reward.ItemId);
				if (ZUserDataUtils.GetSubType(item) == ZUserData.ItemType.FURNITURE)
				{
					try
					{
						var furnitureId = Convert.ToInt32(item.TypeParam);
						var furniture = ZTableManager.Instance.GetFurnitureByID(furnitureId);
						// Furniture rewards also trigger the beauty animation four seconds later.
						// A non-numeric TypeParam is written to the console and then rethrown.
						this.Delay(4f, () => { ec.Send(GameEvents.ForceBeautyAnim.Create(furniture)); });
					}
					catch (Exception e)
					{
						Console.WriteLine(e);
						throw;
					}
				}
			}
			ec.Send(GameEvents.PlaySound.Create("ui_7days"));
			// Claiming happens after every grant has been sent. Visibility is then re-evaluated,
			// which hides the button once IsAllClaimed holds.
			data.ClaimReward();
			NotifyNewReward();
			NotifyButtonVisible();
			Debug.LogFormat("seven data: {0}", data.ToJson().ToString());
		});
		ec.Listen<GameEvents.SevenShowDialog>(evt =>
		{
			// When offline, a localized warning tip is shown instead of the dialog.
			if (Singleton<FennoDorRuntime>.Instance.isOffline)
			{
				string text = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_OFFLINE_WARNING_TEXT");
				ec.Send(GameEvents.PromptShowTip.Create(text));
				return;
			}
			Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_7days_Dialog");
		});
		ec.Listen<GameEvents.TryPopDialog>(evt =>
		{
			// Ignores other pop events. For its own event, the trigger is called either with the
			// pushed dialog or with null.
			if (evt.eventType != ZPopDialogLogic.PopEvent.seven_days)
				return;
			var today = ZTimeUtils.TimeToDateInt(DateTime.Now);
			if (ShouldShowDialog())
			{
				// The date is persisted only when the dialog is actually shown.
				_lastShowDialogDate = today;
				PlayerPrefs.SetInt(SHOWN_KEY, today);
				evt.trigger(ShowDialog());
			}
			else
			{
				evt.trigger(null);
			}
		});
		ec.Listen<GameEvents.NormalDayRefresh>(evt =>
		{
			NotifyButtonVisible();
			if (IsUnlocked())
			{
				// A new day advances the rewards only after the feature is unlocked.
				Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData.UpdateReward();
				NotifyNewReward();
			}
		});
		ec.Listen<GameEvents.NormalDayNotRefreshWhenLogin>(evt =>
		{
			NotifyButtonVisible();
			TryUnlockFeature(data);
		});
		ec.Listen<UserDataProps.Level>(evt =>
		{
			NotifyButtonVisible();
			TryUnlockFeature(data);
		});
		ec.Listen<GameEvents.NewFeatureShown>(evt =>
		{
			if (evt.entry.Id != "seven_days_login")
				return;
			ShowDialog();
		});
	}

	private void TryUnlockFeature(ZSevenDaysRewardData data)
	{
		// lastUnlockDays of 0 means no day has been unlocked yet. The first unlock after login, or
		// after a level change, starts the count and lights the badge.
		if (Singleton<FennoDorRuntime>.Instance.hasLoggedIn && data.lastUnlockDays == 0 && IsUnlocked())
		{
			Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData.UpdateReward();
			NotifyNewReward();
		}
	}

	private ZSevenDaysRewardDialog ShowDialog()
	{
		return Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_7days_Dialog") as ZSevenDaysRewardDialog;
	}

	private bool IsButtonVisible()
	{
		// The button stays hidden before login, before the feature unlocks, and after all MAX_DAYS
		// days are claimed.
		return Singleton<FennoDorRuntime>.Instance.hasLoggedIn && IsUnlocked() && !IsAllClaimed();
	}

	private bool IsUnlocked()
	{
		return ZNewFeatureUtils.IsFeatureUnlocked("seven_days_login");
	}

	private bool IsAllClaimed()
	{
		var data = Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData;
		return data.lastGotDays >= ZSevenDaysRewardData.MAX_DAYS;
	}

	private bool ShouldShowDialog()
	{
		if (_hasShowedDialog)
			return false;
		if (!IsUnlocked())
			return false;
		if (!Singleton<FennoDorRuntime>.Instance.userData.sevenDaysData.HasNewReward())
			return false;
		if (Singleton<FennoDorRuntime>.Instance.isOffline)
			return false;
		return true;
	}
}
