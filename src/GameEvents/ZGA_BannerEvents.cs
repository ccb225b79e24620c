/*
 * Defines two events on FennoDorEventBase: ZGA_TryShowBanner, which Create gets from the base
 * factory and fills with a prefab name and a success callback, and ZGA_HideBanner, which carries
 * no data.
 */
using System;
using System.IO;
using GameEvents;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GameEvents
{
	public class ZGA_TryShowBanner : FennoDorEventBase<ZGA_TryShowBanner>
	{
		public string prefabName;
		public Action onShowSuccess;

		public static ZGA_TryShowBanner Create(string prefabName, Action onShowSuccess)
		{
			var evt = FennoDorEventBase<ZGA_TryShowBanner>.Create();
			evt.prefabName = prefabName;
			evt.onShowSuccess = onShowSuccess;
			return evt;
		}
	}

	public class ZGA_HideBanner : FennoDorEventBase<ZGA_HideBanner>
	{
	}
}
