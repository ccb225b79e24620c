using System;
using UnityEngine.UI;

public static class ZEnergyTimeFormatUtils
{
	public static void UpdateUnlimitedRemainTime(Text text)
	{
		if (!(text == null))
		{
			TimeSpan unlimitedEnergyRemainingTime = Singleton<FennoDorRuntime>.Instance.userData.energyData.unlimitedEnergyRemainingTime;
			// Expired time clamps to zero so the display never shows negatives.
			if (unlimitedEnergyRemainingTime < TimeSpan.Zero)
			{
				unlimitedEnergyRemainingTime = TimeSpan.Zero;
			}
			int num = (int)unlimitedEnergyRemainingTime.TotalMinutes;
			int num2 = num / 60;
			int num3 = num % 60;
			// Above 99 hours the hours field widens to three digits.
			if (num2 > 99)
			{
				text.text = $"{num2:000} : {num3:00}";
				return;
			}
			int num4 = (int)unlimitedEnergyRemainingTime.TotalSeconds;
			// Under a minute the seconds show instead of 00 : 00, e.g. 45s shows "00 : 45".
			if (num4 < 60)
			{
				text.text = $"00 : {num4:00}";
			}
			else
			{
				text.text = $"{num2:00} : {num3:00}";
			}
		}
	}

	public static void UpdateHeartCdTime(Text text)
	{
		// Seconds left is start plus recovery cooldown minus now; e.g. 125 shows "02 : 05".
		long num = Singleton<FennoDorRuntime>.Instance.userData.energyData.cdStart + ZTableManager.Instance.GetGameConfigByID(1).PerEnergyRecoverCd - ZTimeUtils.GetLocalStableTime();
		long num2 = num / 60;
		long num3 = num % 60;
		text.text = $"{num2:00} : {num3:00}";
	}
}
