/*
 * Decides when the beginner pack dialog may pop up, and sets up store product data. On game start
 * and on login, each store product is initialized, and those with a time limit get the current
 * local stable time. When a pop attempt names the beginner pack, the dialog shows at most once per
 * calendar day, and that day is saved in PlayerPrefs. A clear event resets the saved day, and a
 * direct show event skips every check.
 */
using System;
using UnityEngine;

public class ZBeginnerPackLogic : ZLogicBase
{
	private int _lastShowDialogDate;
	public const string SHOWN_KEY = "beginner_pack_pop_date";

	protected override void registerEvents()
	{
		var eventComp = GetEventComp();
		// Loaded before any listener can run, so the once-per-day check sees the saved day.
		_lastShowDialogDate = PlayerPrefs.GetInt(ZBeginnerPackLogic.SHOWN_KEY, 0);
		eventComp.Listen<GameEvents.GameStart>(delegate(GameEvents.GameStart evt)
		{
			this.InitIapData();
		});
		eventComp.Listen<GameEvents.LoginFinished>(delegate(GameEvents.LoginFinished evt)
		{
			this.InitIapData();
		});
		eventComp.Listen<GameEvents.TryPopDialog>(delegate(GameEvents.TryPopDialog evt)
		{
			ZPopDialogLogic.PopEvent eventType = evt.eventType;
			if (eventType == ZPopDialogLogic.PopEvent.beginner_pack)
			{
				int today = ZTimeUtils.TimeToDateInt(DateTime.Now);
				if (today == this._lastShowDialogDate)
				{
					return;
				}
				if (!FennoDorTableTools.IsBeginnerPackUnlocked())
				{
					return;
				}
				if (!FennoDorTableTools.HasActiveBeginnerPack())
				{
					return;
				}
				ZUserData userData = Singleton<FennoDorRuntime>.Instance.userData;
				// Only the retry-without-energy condition adds this check: the pack shows there
				// only when energy is zero or below.
				if (evt.condition == ZPopDialogLogic.PopCondition.m3_retry_no_energy)
				{
					long energy = userData.energyData.curValue;
					if (energy > 0L)
					{
						return;
					}
				}
				// The day is recorded only after every check passes, so a rejected attempt does
				// not use up the day's pop.
				this._lastShowDialogDate = today;
				PlayerPrefs.SetInt(ZBeginnerPackLogic.SHOWN_KEY, today);
				// Hands the dialog to the pop system, which may get null if the cast failed.
				evt.trigger(this.ShowDialog());
			}
		});
		eventComp.Listen<GameEvents.BeginnerPackClearPref>(delegate(GameEvents.BeginnerPackClearPref evt)
		{
			PlayerPrefs.SetInt(ZBeginnerPackLogic.SHOWN_KEY, 0);
			this._lastShowDialogDate = 0;
		});
		eventComp.Listen<GameEvents.BeginnerPackShowDialog>(delegate(GameEvents.BeginnerPackShowDialog evt)
		{
			// Shows the dialog without the daily limit and without updating the saved day.
			this.ShowDialog();
		});
	}

	private ZMainBeginnerPackDetailDialog ShowDialog()
	{
		this.GetEventComp().Send(GameEvents.ZGB_SendBeginnerBi.Create());
		ZMainBeginnerPackDetailDialog zmainBeginnerPackDetailDialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Beginner_Pack_Detail_Dialog") as ZMainBeginnerPackDetailDialog;
		if (zmainBeginnerPackDetailDialog != null)
		{
			zmainBeginnerPackDetailDialog.Init();
		}
		return zmainBeginnerPackDetailDialog;
	}

	private void InitIapData()
	{
		foreach (ZTableIapStore.Entry entry in ZTableManager.Instance.GetIapStore().entries)
		{
			// A positive time limit gets the current time as its start, and other products get 0.
			if (entry.LimitdTime > 0)
			{
				Singleton<FennoDorRuntime>.Instance.userData.iapData.InitProduct(entry.Id, ZTimeUtils.GetLocalStableTime());
			}
			else
			{
				Singleton<FennoDorRuntime>.Instance.userData.iapData.InitProduct(entry.Id, 0);
			}
		}
	}
}
