/*
 * Event object that carries a UI info mode and a name. Its two-argument Create takes an instance
 * from the inherited parameterless Create and then sets both fields.
 */
using UnityEngine;
using System;

namespace DebugEvents
{
	public class DebugUIInfo : FennoDorEventBase<DebugUIInfo>
	{
		public UIINFO_MODE uiInfoMode;
		public String name;
		
		public static DebugUIInfo Create(UIINFO_MODE uiInfoMode, string name)
		{
			DebugUIInfo e = DebugUIInfo.Create();
			e.uiInfoMode = uiInfoMode;
			e.name = name;
			return e;
		}
	}
}
