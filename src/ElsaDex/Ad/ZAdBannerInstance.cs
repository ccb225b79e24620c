/*
 * Base for one banner ad unit as the banner manager sees it. It holds the unit's config item and
 * its owning manager, and counts load picks and retries. Subclasses do the platform work of
 * loading, showing, hiding and placing the banner. Their SDK callbacks call onLoadedImpl or
 * onFailedToLoadImpl, which report back to the manager through the main-thread dispatcher. Create
 * chooses the subclass from the item's partner string, and the manager calls CanLoad before each
 * load it starts.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace ElsaDex.Ad
{
	public abstract class ZAdBannerInstance : ZAdInstance {
		protected readonly ZAdUnitItem m_bannerAdUnitItem;
		protected readonly ZAdBannerManager m_manager;

		/// <summary>
		/// Raised by IncreaseLoadingTimes each time the manager picks this unit; the manager's
		/// ready queue sorts lower counts first.
		/// </summary>
		protected int m_loadingTimes = 0;
		/// <summary>
		/// Counts loads started since the last ResetRetryTimes; CanLoad refuses once this reaches
		/// the item's RetryCount.
		/// </summary>
		private int m_retryTimes = 0;
		
		public abstract void load();
		public abstract void show();
		public abstract void hide();
		public abstract void setPosition(ZAdBannerManager.Position position);
		public abstract int getHeightInPixels();
		
		protected abstract void setAdPositionBottom();
		protected abstract void setAdPositionTop();

		protected ZAdBannerInstance(ZAdUnitItem bannerAdUnitItem, ZAdBannerManager manager) {
			m_bannerAdUnitItem = bannerAdUnitItem;
			m_manager = manager;
		}

		public int loadingTimes {
			get { return m_loadingTimes; }
		}

		protected void onLoadedImpl() {
			ExecuteOnMainThread(() => {
				m_manager.onInstanceLoaded(this);
				Debug.LogFormat("[ZAdBannerInstance.onLoadedImpl]: [{0}] is loaded.", GetAdUnitId());
			});
		}

		protected void onFailedToLoadImpl() {
			ExecuteOnMainThread(() => {
				m_manager.onInstanceFailedToLoad(this);
				Debug.LogFormat("[ZAdBannerInstance.onFailedToLoadImpl]: [{0}] fails to load.", GetAdUnitId());
			});
		}

		/// <summary>
		/// Any value other than Top, including Bottom, maps to the bottom placement.
		/// </summary>
		protected void setAdPosition(ZAdBannerManager.Position position) {
			switch(position) {
				case ZAdBannerManager.Position.Bottom: setAdPositionBottom(); break;
				case ZAdBannerManager.Position.Top: setAdPositionTop(); break;
				default: setAdPositionBottom(); break;
			}
		}

		/// <summary>
		/// Only "admob" yields an instance; "facebook" and every other partner return null, which
		/// both manager callers skip.
		/// </summary>
		public static ZAdBannerInstance Create(ZAdUnitItem bannerAdUnitItem, ZAdBannerManager manager) {
			string partner = bannerAdUnitItem.Partner;
			ZAdBannerInstance instance = null;
			switch (partner) {
				case "admob":
					instance = new ZAdBannerInstanceAdmob(bannerAdUnitItem, manager);
					break;
				case "facebook":
				default:
					break;
			}
			return instance;
		}

		public override float GetEcpm() {
			return m_bannerAdUnitItem != null ? m_bannerAdUnitItem.Ecpm : 0;
		}

		public override string GetAdUnitId() {
			return m_bannerAdUnitItem != null ? m_bannerAdUnitItem.AdUnit : string.Empty;
		}

		public string GetPartner() {
			return m_bannerAdUnitItem != null ? m_bannerAdUnitItem.Partner : string.Empty;
		}

		public void SetEcpm(float ecpm) {
			if (m_bannerAdUnitItem != null) {
				m_bannerAdUnitItem.Ecpm = ecpm;
			}
		}

		public void IncreaseLoadingTimes() {
			m_loadingTimes++;
		}

		public void IncreaseRetryTimes() {
			m_retryTimes++;
		}

		public void ResetRetryTimes() {
			m_retryTimes = 0;
		}

		/// <summary>
		/// Example: with RetryCount 3, loads are allowed while the count is 0, 1 or 2 and refused
		/// at 3 until the next reset; a missing item or a partner at its cache limit is refused
		/// before that check.
		/// </summary>
		public bool CanLoad() {
			if (m_bannerAdUnitItem == null) {
				return false;
			}
			if (!ZAd.Instance.CacheLimitation.IsNewCacheAvailable(m_bannerAdUnitItem.Partner)) {
				Debug.LogWarningFormat("Reach ad cache limitation of partner: {0}", m_bannerAdUnitItem.Partner);
				return false;
			}
			return m_retryTimes < m_bannerAdUnitItem.RetryCount;
		}
	}	// ZAdBannerInstance
}
