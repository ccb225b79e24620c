/*
 * Setting events that carry one on/off flag each, for sound and for music. Each Create(bool) gets
 * an instance from the base class's parameterless Create and then stores the flag.
 */
using UnityEngine;

namespace ZSettingEvents
{
	public class SoundEnabled : FennoDorEventBase<SoundEnabled>
	{
		public bool enabled;

		public static SoundEnabled Create(bool enabled)
		{
			var evt = SoundEnabled.Create();
			evt.enabled = enabled;
			return evt;
		}
	}

	public class MusicEnabled : FennoDorEventBase<MusicEnabled>
	{
		public bool enabled;

		public static MusicEnabled Create(bool enabled)
		{
			var evt = MusicEnabled.Create();
			evt.enabled = enabled;
			return evt;
		}
	}
}
