using UnityEngine;
using System;

namespace GameEvents
{
/// <summary>
/// Carries no data; the event itself is the request.
/// </summary>
public class ZGA_TryInformRvAvailability : FennoDorEventBase<ZGA_TryInformRvAvailability>
{
}

public class ZGA_ShowRv : FennoDorEventBase<ZGA_ShowRv>
{
	public enum Key
	{
		/// <summary>
		/// Whether the player tapped the button to claim the item.
		/// </summary>
		fromClickIcon,			// bool 是否点击领取道具的按钮
		autoShowTime,			// bool 是否锁定自动观看视频
		watchAgain,				// bool 是否点击『看完这一个又看一个』
		rewardNumber,			// int, 看视频界面显示的奖励的数量
		/// <summary>
		/// Called when the ad ends: true with the amount granted, or false when cancelled.
		/// </summary>
		callback,				// System.Action<bool, int> 广告结束时要回调告知，true表示获取了奖励，取消触发回调的时候false，int 表示获取了多少奖励
	}
	public ZAdLogic.RvType rvType;
	/// <summary>
	/// Its runtime type depends on rvType: a Key dictionary, or a bare int for energy. Receivers
	/// have to cast it to match.
	/// </summary>
	public object extra;
    public static ZGA_ShowRv Create(ZAdLogic.RvType rvType, object extra)
	{
		var evt = Create();
		evt.rvType = rvType;
		evt.extra = extra;
		return evt;
	}
}

} // namespace GameEvents
