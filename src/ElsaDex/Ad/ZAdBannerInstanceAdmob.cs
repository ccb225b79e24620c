/*
 * Banner instance built on the Google Mobile Ads BannerView. The view is made once in the
 * constructor, full width and 50 tall, at the manager's current position, and stays hidden until
 * show. Its load-success and load-failure events are passed to the base reporting methods, which
 * tell the manager.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace ElsaDex.Ad
{
	public class ZAdBannerInstanceAdmob : ZAdBannerInstance {
		private BannerView m_banner;
		private AdPosition m_position = AdPosition.Bottom;

		public ZAdBannerInstanceAdmob(ZAdUnitItem bannerAdUnitItem, ZAdBannerManager manager):base(bannerAdUnitItem, manager) {
			// Must run before the view is built, because the BannerView constructor reads
			// m_position.
			setAdPosition(manager.position);
			m_banner = new BannerView(GetAdUnitId(), new AdSize(AdSize.FullWidth, 50), m_position);
			m_banner.OnAdLoaded += HandleOnAdLoaded;
			m_banner.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			// Hidden at once so a new view stays invisible until the manager chooses to show it.
			m_banner.Hide();
			Debug.LogFormat("[ZAdBannerInstanceAdmob.ctor]: [{0}] is created.", GetAdUnitId());
		}
		
		public override void load() {
			AdRequest request = new AdRequest.Builder().Build();
			m_banner.LoadAd(request);
			Debug.LogFormat("[ZAdBannerInstanceAdmob.load]: [{0}] starts to load.", GetAdUnitId());
		}

		public override void show() {
			m_banner.Show();
			Debug.LogFormat("[ZAdBannerInstanceAdmob.show]: [{0}] shows.", GetAdUnitId());
		}
		
		public override void hide() {
			m_banner.Hide();
			Debug.LogFormat("[ZAdBannerInstanceAdmob.hide]: [{0}] hides.", GetAdUnitId());
		}
		
		/// <summary>
		/// Updates m_position first, then moves the existing view to it.
		/// </summary>
		public override void setPosition(ZAdBannerManager.Position position) {
			setAdPosition(position);
			m_banner.SetPosition(m_position);
			Debug.LogFormat("[ZAdBannerInstanceAdmob.setPosition]: [{0}] sets position ({1}).", GetAdUnitId(), m_position);
		}

		public override int getHeightInPixels() {
			// The float height is cast to int, which drops any fraction.
			return (int)m_banner.GetHeightInPixels();
		}

		public void HandleOnAdLoaded(object sender, EventArgs args) {
			onLoadedImpl();
		}

		public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			onFailedToLoadImpl();
		}

		protected override void setAdPositionBottom() { m_position = AdPosition.Bottom; }
		protected override void setAdPositionTop() { m_position = AdPosition.Top; }

	}	// ZAdBannerInstanceAdmob
}
