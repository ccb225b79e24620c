/*
 * Implements one interstitial over the Google Mobile Ads InterstitialAd. Cache discards any
 * earlier ad, builds a fresh one with event handlers, and loads it. Load results, close and click
 * events go to the base class's Impl methods. A loading flag blocks overlapping Cache calls until
 * a load result clears it. Release unhooks the handlers and destroys the native ad, and the
 * finalizer also calls it.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace ElsaDex.Ad
{
    //admob interstitial ad instance implementation
    public class ZAdInterInstanceAdmob : ZAdInterInstance
    {
        private InterstitialAd m_interstitial; 
        /// <summary>
        /// Set just before LoadAd and cleared only by the loaded and failed handlers; closing an ad
        /// leaves it alone.
        /// </summary>
        private bool m_isLoading;

        public ZAdInterInstanceAdmob(ZAdInterAdUnit pInterAdUnit)
            : base(pInterAdUnit)
        {
        }

        ~ZAdInterInstanceAdmob()
        {
            // Frees the native ad if the instance is collected without Release having been called.
            Release();
        }

        public override void Release()
        {
            if (null != m_interstitial)
            {
                m_interstitial.OnAdLoaded -= HandleOnAdLoaded;
                m_interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                m_interstitial.OnAdClosed -= HandleOnAdClosed;
				m_interstitial.OnAdLeavingApplication -= HandleOnAdClick;
                m_interstitial.Destroy();
                m_interstitial = null;
            }
        }

        public override bool IsReady()
        {
            return m_interstitial != null && m_interstitial.IsLoaded();
        }

        /// <summary>
        /// Returns true once Show is requested, without checking IsLoaded.
        /// </summary>
        protected override bool Show()
        {
            if (null == m_interstitial)
            {
                return false;
            }
            m_interstitial.Show();
            return true;
        }

        private InterstitialAd CreateInterAd(){
            var ad = new InterstitialAd(GetAdUnitId());
            // Register for ad events.
            ad.OnAdLoaded += HandleOnAdLoaded;
            ad.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            ad.OnAdClosed += HandleOnAdClosed;
            ad.OnAdLeavingApplication += HandleOnAdClick;
            return ad;
        }

        public override bool Cache()
        {
            if (m_isLoading)
            {
                // False means a load is already in flight; the current ad is left as it is.
                return false;
            }
            // A new InterstitialAd is made for every load, so the previous one is unhooked and
            // destroyed first.
            Release();
            m_interstitial = CreateInterAd();
            AdRequest request = new AdRequest.Builder().Build();
            // Set before LoadAd so that a callback raised during the call still clears it.
            m_isLoading = true;
            m_interstitial.LoadAd(request);
            return true;
        }

        public void HandleOnAdLoaded(object sender, EventArgs args)
        {
            m_isLoading = false;
            ImplAdLoadSucceed();
        }

        public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            m_isLoading = false;
            // The SDK's failure message is passed on to the base class.
            ImplAdLoadFailed(args.Message);
        }

        public void HandleOnAdClosed(object sender, EventArgs args)
        {
            ImplAdClose();
        }

        public void HandleOnAdClick(object sender, EventArgs args)
        {
            ImplAdClick();
        }
    }
}
