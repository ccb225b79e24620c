/*
 * Writes energy timers into a UI Text: the unlimited-energy remaining time from user data, and a
 * recovery countdown built from a stored start, a configured cooldown and the current stable time.
 */
using System;
using UnityEngine.UI;

public static class ZEnergyTimeFormatUtils
{
	public static void UpdateUnlimitedRemainTime(Text text)
	{
		if (!(text == null))
		{
			TimeSpan unlimitedEnergyRemainingTime = Singleton<FennoDorRuntime>.Instance.userData.energyData.unlimitedEnergyRemainingTime;
			if (unlimitedEnergyRemainingTime < TimeSpan.Zero)
			{
				unlimitedEnergyRemainingTime = TimeSpan.Zero;
			}
			int totalMinutes = (int)unlimitedEnergyRemainingTime.TotalMinutes;
			int hours = totalMinutes / 60;
			int minutes = totalMinutes % 60;
			// Beyond 99 hours a three-digit hour field is used, e.g. 6000 minutes gives "100 :
			// 00".
			if (hours > 99)
			{
				text.text = $"{hours:000} : {minutes:00}";
				return;
			}
			int totalSeconds = (int)unlimitedEnergyRemainingTime.TotalSeconds;
			// Under one minute the seconds fill the second field, e.g. 45 seconds shows "00 : 45"
			// rather than "00 : 00".
			if (totalSeconds < 60)
			{
				text.text = $"00 : {totalSeconds:00}";
			}
			else
			{
				text.text = $"{hours:00} : {minutes:00}";
			}
		}
	}

	public static void UpdateHeartCdTime(Text text)
	{
		// The count is start plus cooldown minus now, e.g. 1000 + 300 - 1150 = 150, shown as "02 :
		// 30".
		long secondsLeft = Singleton<FennoDorRuntime>.Instance.userData.energyData.cdStart + ZTableManager.Instance.GetGameConfigByID(1).PerEnergyRecoverCd - ZTimeUtils.GetLocalStableTime();
		long minutes = secondsLeft / 60;
		long seconds = secondsLeft % 60;
		text.text = $"{minutes:00} : {seconds:00}";
	}
}
