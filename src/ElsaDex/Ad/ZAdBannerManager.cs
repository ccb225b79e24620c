/*
 * Manages a pool of banner instances, each held in one of three collections: ready to load,
 * loading, or loaded. Every frame, Update counts down a load timer; when it runs out, the manager
 * pops the next ready instance and starts its load. The instance's SDK callback later moves it to
 * loaded or back to ready. Each time a unit loads or fails while showing is wanted, ShowBest swaps
 * the visible banner for the top of the loaded collection and announces the height change. Init
 * must run first to build the instances and hook config updates; Show and Hide set whether a
 * banner is wanted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
	public class ZAdBannerManager : ZComponentBase {
		public enum Position {
			Top,
			Bottom
		}

		private Position m_position = Position.Bottom;

		/// <summary>
		/// Puts fewer loadingTimes first and, at equal counts, higher eCPM first, so a less-tried
		/// unit comes ahead of a better-paid one that has been tried more.
		/// </summary>
		private class ReadyToLoadInstanceComparer : IComparer<ZAdBannerInstance> {
			public int Compare(ZAdBannerInstance lhs, ZAdBannerInstance rhs) {
				if (lhs.loadingTimes < rhs.loadingTimes) {
					return -1;
				}
				if (lhs.loadingTimes > rhs.loadingTimes) {
					return 1;
				}
				if (lhs.GetEcpm() < rhs.GetEcpm()) {
					return 1;
				}
				if (lhs.GetEcpm() > rhs.GetEcpm()) {
					return -1;
				}
				return 0;
			}
		}	// ReadyToLoadInstanceComparer
		private ZPriorityQueue<ZAdBannerInstance> m_readyToLoadInstances = 
			new ZPriorityQueue<ZAdBannerInstance>(new ReadyToLoadInstanceComparer());
		private HashSet<ZAdBannerInstance> m_loadingInstances = new HashSet<ZAdBannerInstance>();
		private ZInstanceEcpmQueue<ZAdBannerInstance> m_loadedInstances = new ZInstanceEcpmQueue<ZAdBannerInstance>();

		/// <summary>
		/// Starts at 0, so the first Update may start a load at once.
		/// </summary>
		private float m_timeLeftToLoad;
		
		private bool m_shouldShow;
		private ZAdBannerInstance m_showingInstance;

		/// <summary>
		/// Seconds until the retry counts of all instances are cleared again.
		/// </summary>
		private float m_timeLeftToResetRetryTimes = 600;

		private Dictionary<string, object> m_trackingParams;

		public ZAdBannerManager() {}

		public Position position { get { return m_position; } }

		public bool Init(List<ZAdUnitItem> configAdUnits) {
			// Clears any earlier pool so a second Init does not keep old instances.
			Release();

			foreach (ZAdUnitItem item in configAdUnits) {
				ZAdBannerInstance instance = ZAdBannerInstance.Create(item, this);
				if (instance != null) {
					InsertReadyToLoadInstance(instance);
				}
				// Runs for every item, even one whose partner produced no instance.
				ZAd.Instance.CacheLimitation.RegisterAdCacheLimit(item);
			}

			// On a mediation config update, each instance in all three collections takes the new
			// eCPM if the config has one for its partner and unit; the others keep their value.
			GetEventComp().Listen<ZAdMediationConfigUpdated>((ZAdMediationConfigUpdated evt) => {
				ZAdMediationConfig config = evt.config;
				Action<ZAdBannerInstance> updateInstancesEcpm = (adInstance) => {
					UpdateInstanceEcpm(config, adInstance);
				};
				UpdateInstances(updateInstancesEcpm);
			});
			
			// The height property reads the showing instance on demand and reports 0 when nothing
			// is shown.
			GetEventComp().DefineProperty<ZBannerAdHeightChanged>(() => {
				int height = 0;
				if (m_showingInstance != null) {
					height = m_showingInstance.getHeightInPixels();
				}
				return ZBannerAdHeightChanged.Create(height);
			});
			return true;
		} 

		public virtual void Release() {
			Hide();
			m_readyToLoadInstances.clear();
			m_loadingInstances.Clear();
			m_loadedInstances.clear();
		}

		/// <summary>
		/// Stored so instances created later start at this position, and also applied to every
		/// current instance.
		/// </summary>
		public bool SetPosition(Position position) {
			m_position = position;
			Action<ZAdBannerInstance> setPosition = (adInstance) => {
				adInstance.setPosition(position);
			};
			UpdateInstances(setPosition);
			return true;
		}

		public bool SetBannerTrackingParams(Dictionary<string, object> paramMap) {
			m_trackingParams = paramMap;
			return true;
		}

		/// <summary>
		/// Returns false and does nothing when showing is already wanted; otherwise it shows the
		/// best loaded banner, if there is one.
		/// </summary>
		public bool Show() {
			Debug.LogFormat("[ZAdBannerManager.Show]: m_shouldShow is {0}.", !m_shouldShow ? "false" : "true");
			if (m_shouldShow) return false;
			m_shouldShow = true;
			ShowBest();
			return true;
		}

		/// <summary>
		/// The height notice goes out only when a banner was actually visible.
		/// </summary>
		public bool Hide() {
			Debug.LogFormat("[ZAdBannerManager.Hide]: m_shouldShow is {0}.", !m_shouldShow ? "false" : "true");
			if (!m_shouldShow) return false;
			m_shouldShow = false;
			if (m_showingInstance != null) {
				m_showingInstance.hide();
				m_showingInstance = null;

				GetEventComp().NotifyProperty<ZBannerAdHeightChanged>();
			}
			return true;
		}

		public int GetBannerHeightInPixels() {
			if (m_showingInstance == null) {
				return 0;
			}
			return m_showingInstance.getHeightInPixels();
		} 

		// Loading

		public void onInstanceLoaded(ZAdBannerInstance instance) {
			// The unit is taken out of loading and ready and added to loaded only once, so it sits
			// in a single collection; the shown banner may then change.
			m_loadingInstances.Remove(instance);
			RemoveReadyToLoadInstance(instance);
			if (!m_loadedInstances.isExist(instance)) {
				m_loadedInstances.push(instance);
			}
			RefreshShow();
		}

		/// <summary>
		/// A failed unit goes back to ready, where its raised loadingTimes place it behind
		/// less-tried units.
		/// </summary>
		public void onInstanceFailedToLoad(ZAdBannerInstance instance) {
			m_loadingInstances.Remove(instance);
			m_loadedInstances.remove(instance);
			InsertReadyToLoadInstance(instance);
			RefreshShow();
		}

		/// <summary>
		/// Skips the unit if its id already appears in any collection; units are matched by ad unit
		/// id only.
		/// </summary>
		public void AddReadyToLoadInstance(ZAdUnitItem bannerAdUnitItem) {
			bool isExist = false;
			Action<ZAdBannerInstance> checkAnInstance = (anInstance) => {
				if (bannerAdUnitItem.AdUnit == anInstance.GetAdUnitId()) {
					isExist = true;
				}
			};

			m_readyToLoadInstances.forEach(checkAnInstance);
			foreach (ZAdBannerInstance loadingInstance in m_loadingInstances) {
				checkAnInstance(loadingInstance);
			}
			m_loadedInstances.ForEach(checkAnInstance);

			// The banner view is created only for a new id, so no view is made and left behind.
			if (!isExist) {
				ZAdBannerInstance instance = ZAdBannerInstance.Create(bannerAdUnitItem, this);
				if (instance == null) {
					return;
				}
				InsertReadyToLoadInstance(instance);
			}
		}




		// Internal

		private void Update() {
			m_timeLeftToLoad -= Time.deltaTime;
			m_timeLeftToResetRetryTimes -= Time.deltaTime;

			// The timer resets to 20 seconds only when a load actually started; if nothing could
			// load, it stays at or below zero and another try is made next frame.
			if (m_timeLeftToLoad <= 0
				&& LoadAnInstance())  {
				m_timeLeftToLoad = 20;
			}
			if (m_timeLeftToResetRetryTimes <= 0) {
				Action<ZAdBannerInstance> resetRetryTimes = (adInstance) => {
					adInstance.ResetRetryTimes();
				};
				UpdateInstances(resetRetryTimes);
				m_timeLeftToResetRetryTimes = 600;
			}
		}

		private void InsertReadyToLoadInstance(ZAdBannerInstance instance) {
			if (!m_readyToLoadInstances.isExist(instance)) {
				m_readyToLoadInstances.push(instance);
			}
		}

		private void RemoveReadyToLoadInstance(ZAdBannerInstance instance) {
			m_readyToLoadInstances.remove(instance);
		}

		private void UpdateInstances(Action<ZAdBannerInstance> func) {
			if (func == null) { return; }
			UpdateReadyToLoadInstances(func);
			UpdateLoadingInstances(func);
			UpdateLoadedInstances(func);
		}

		private void UpdateReadyToLoadInstances(Action<ZAdBannerInstance> func) {
			if (func == null) { return; }
			m_readyToLoadInstances.forEach(func);
		}

		private void UpdateLoadingInstances(Action<ZAdBannerInstance> func) {
			if (func == null) { return; }
			foreach(ZAdBannerInstance instance in m_loadingInstances) { 
				func(instance);
			}
		}

		private void UpdateLoadedInstances(Action<ZAdBannerInstance> func) {
			if (func == null) { return; }
			m_loadedInstances.ForEach(func);
		}

		private bool UpdateInstanceEcpm(ZAdMediationConfig config, ZAdBannerInstance instance) {
			string partner = instance.GetPartner();
			string adUnitId = instance.GetAdUnitId();

			if (config.HasEcpm(ZADTYPE.BANNER, partner, adUnitId)) {
				instance.SetEcpm(config.QueryEcpm(ZADTYPE.BANNER, partner, adUnitId));
				return true;
			}
			return false;
		}

		private bool LoadAnInstance() {
			ZAdBannerInstance instance = PickAReadyToLoadInstance();
			if (instance == null) {
				return false;
			}

			// Counted before the CanLoad check, so even a refused unit sinks in the queue.
			// Example: A has 0 loads and eCPM 2, B has 0 loads and eCPM 1; A is popped and goes to
			// 1, so B comes out next.
			instance.IncreaseLoadingTimes();
			if (!instance.CanLoad()) {
				InsertReadyToLoadInstance(instance);
				return false;
			}
			
			// Retries and the partner's request count rise only for loads that really start.
			instance.IncreaseRetryTimes();
			m_loadingInstances.Add(instance);
			ZAd.Instance.CacheLimitation.RecordAdRequest(instance.GetPartner());
			instance.load();
			return true;
		}

		private ZAdBannerInstance PickAReadyToLoadInstance() {
			if (m_readyToLoadInstances.size() == 0) {
				return null;
			}
			ZAdBannerInstance instance = m_readyToLoadInstances.pop();
			return instance;
		}

		private void RefreshShow() {
			Debug.LogFormat("[ZAdBannerManager.RefreshShow]: m_shouldShow is {0}.", !m_shouldShow ? "false" : "true");
			if (!m_shouldShow) return;
			ShowBest();
		}

		private void ShowBest() {
			// Show and Hide decide whether a banner is shown; this decides which one. If the best
			// loaded unit is already shown, nothing happens; otherwise the old one is hidden
			// before the new one is tracked and shown.
			ZAdBannerInstance best = m_loadedInstances.top();
			if (m_showingInstance == best) {
				return;
			}

			if (m_showingInstance != null) {
				m_showingInstance.hide();
			}
			m_showingInstance = best;
			if (m_showingInstance != null) {
				new ZAdTracker("banner")
					.SetParam(m_trackingParams)
					.SetParam("partner", m_showingInstance.GetPartner()) 
					.SetParam("adUnitId", m_showingInstance.GetAdUnitId())
					.Send();
				m_showingInstance.show();
			}
			
			// Sent even when no loaded banner exists, so listeners then read a height of 0.
			GetEventComp().NotifyProperty<ZBannerAdHeightChanged>();
		}

		/// <summary>
		/// Lists every instance by collection, with partner, unit id and eCPM.
		/// </summary>
		public string Dump(){
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("Ready to load instances:");
			Action<ZAdBannerInstance> logInstance = (inst) => {
				builder.AppendFormat("[{0}]{1} - ecpm: {2}\n", inst.GetPartner(), inst.GetAdUnitId(), inst.GetEcpm());
			};
			m_readyToLoadInstances.forEach(logInstance);
			builder.AppendLine("Loading instances:");
			foreach(ZAdBannerInstance inst in m_loadingInstances) {
				logInstance(inst);
			}
			builder.AppendLine("Loaded instances:");
			m_loadedInstances.ForEach(logInstance);
			return builder.ToString();
		}
	}	// ZAdBannerManager
}
