/*
 * Builds a PlaySound event that carries an audio name, volume, loop flag and completion callback.
 * The name is either given directly or looked up in the audio table by the integer value of a
 * ButtonSound.
 */
using UnityEngine;
using System;

namespace GameEvents
{
	public class PlaySound : FennoDorEventBase<PlaySound>
	{
		public String audioName;
		public Single volum;
		public Boolean loop;
		public Action callback;

        public static PlaySound Create(String audioName, float volum = 1.0f, Action callback = null, Boolean loop = false)
        {
            PlaySound e = Create();
            e.audioName = audioName;
            e.volum = volum;
            e.callback = callback;
            e.loop = loop;
            return e;
        }

        public static PlaySound Create(ButtonSound soundType, float volum = 1.0f, Action callback = null, Boolean loop = false)
        {
            PlaySound e = Create();
            var item = ZTableManager.Instance.GetAudioByID((int)soundType);
            // A ButtonSound with no row in the audio table yields an empty audio name rather than
            // null.
            if(item == null)
            {
                e.audioName = String.Empty;
            }
            else
            {
                e.audioName = ZTableManager.Instance.GetAudioByID((int)soundType).Resource;
            }
            e.volum = volum;
            e.callback = callback;
            e.loop = loop;
            return e;
        }
	}
}
