/*
 * Base of ad instances: subclasses supply eCPM and unit id, and work is handed to ZAd.Instance's
 * main-thread dispatcher.
 */
using System;
using UnityEngine;

namespace ElsaDex.Ad
{
	public abstract class ZAdInstance {
		public abstract float GetEcpm();
		public abstract string GetAdUnitId();

		protected ZAdInstance() {}
		protected void ExecuteOnMainThread(Action action) {
			ZAd.Instance.ExecuteOnMainThread(action);
		}
	}	// ZAdInstance
}
