/*
 * Adapts the interstitial wrapper to the game's ZAdInterInstance base class. Cache releases any
 * previous ad, builds a fresh one with this instance's handlers attached and starts loading.
 * m_isLoading blocks a second Cache until the load succeeds or fails. Load, close and click
 * callbacks report back through the base class's Impl methods. Release detaches every handler and
 * destroys the ad, and the finalizer calls it as well.
 */
using UnityEngine;
using System;

namespace ElsaDex.Ad
{
    public class ZAdInterInstanceAol : ZAdInterInstance
    {
        private AolMobileAds.Api.InterstitialAd m_interstitial;
        /// <summary>
        /// True from just before Load until either load callback runs; while it is true, Cache
        /// returns false without starting another load.
        /// </summary>
        private bool m_isLoading;

        public ZAdInterInstanceAol(ZAdInterAdUnit pInterAdUnit)
            : base(pInterAdUnit)
        {
        }

        ~ZAdInterInstanceAol()
        {
            Release();
        }

        public override void Release()
        {
            // Handlers are removed before Destroy so the destroyed ad keeps no delegates pointing
            // into this instance. Nulling the field makes IsReady report false and Show return
            // false afterwards.
            if (m_interstitial != null)
            {
                m_interstitial.OnLoaded -= HandleOnLoaded;
                m_interstitial.OnFailedToLoad -= HandleOnFailedToLoad;
                m_interstitial.OnShown -= HandleOnShown;
                m_interstitial.OnShowFailed -= HandleOnShowFailed;
                m_interstitial.OnClose -= HandleOnClose;
                m_interstitial.OnClicked -= HandleOnClicked;
                m_interstitial.OnLeftApplication -= HandleOnLeftApplication;
                m_interstitial.OnExpired -= HandleOnExpired;

                m_interstitial.Destroy();
                m_interstitial = null;
            }
        }

        public override bool IsReady()
        {
            return m_interstitial != null && m_interstitial.IsLoaded();
        }

        /// <summary>
        /// Returns false only when no ad object exists. It does not check IsLoaded, so readiness is
        /// left to IsReady.
        /// </summary>
        protected override bool Show()
        {
            if (m_interstitial == null)
                return false;

            m_interstitial.Show();
            return true;
        }

        private AolMobileAds.Api.InterstitialAd CreateInterAd()
        {
            AolMobileAds.Api.InterstitialAd inter = new AolMobileAds.Api.InterstitialAd(GetAdUnitId());
            inter.OnLoaded += HandleOnLoaded;
            inter.OnFailedToLoad += HandleOnFailedToLoad;
            inter.OnShown += HandleOnShown;
            inter.OnShowFailed += HandleOnShowFailed;
            inter.OnClose += HandleOnClose;
            inter.OnClicked += HandleOnClicked;
            inter.OnLeftApplication += HandleOnLeftApplication;
            inter.OnExpired += HandleOnExpired;

            return inter;
        }

        public override bool Cache()
        {
            if (m_isLoading)
                return false;

            Release();

            m_interstitial = CreateInterAd();
            // The flag is set before Load so that a load callback arriving during that call still
            // leaves it cleared.
            m_isLoading = true;
            m_interstitial.Load();

            return true;
        }
        #region Callbacks
        public void HandleOnLoaded(object sender, EventArgs args)
        {
            m_isLoading = false;
            ImplAdLoadSucceed();
        }

        public void HandleOnFailedToLoad(object sender, AolMobileAds.Api.AdFailedToLoadEventArgs args)
        {
            m_isLoading = false;
            ImplAdLoadFailed(args.Message);
        }

        /// <summary>
        /// Shown, show-failed, left-application and expired events take no action here; only load
        /// results, close and click reach the base class.
        /// </summary>
        public void HandleOnShown(object sender, EventArgs args)
        {
        }

        public void HandleOnShowFailed(object sender, EventArgs args)
        {
        }

        public void HandleOnClose(object sender, EventArgs args)
        {
            ImplAdClose();
        }

        public void HandleOnClicked(object sender, EventArgs args)
        {
            ImplAdClick();
        }

        public void HandleOnLeftApplication(object sender, EventArgs args)
        {
        }

        public void HandleOnExpired(object sender, EventArgs args)
        {
        }
        #endregion
    }
}
