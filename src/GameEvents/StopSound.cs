/*
 * Event carrying the name of the audio to stop, filled through Create(audioName).
 */
using UnityEngine;
namespace GameEvents
{
	public class StopSound : FennoDorEventBase<StopSound>
	{
		public string audioName;

		public static StopSound Create(string audioName)
		{
			var evt = StopSound.Create();
			evt.audioName = audioName;
			return evt;
		}
	}
}
