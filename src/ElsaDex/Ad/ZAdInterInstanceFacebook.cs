/*
 * Adapts the GardeFen interstitial to the same ZAdInterInstance contract and adds a bid-based
 * load. Cache and CacheWithBid both refuse while m_isLoading is set. Otherwise they call
 * ResetInterstitial, which releases any old ad, creates a new one for the ad unit, registers it
 * with the ZAd singleton's GameObject and attaches four handlers. Load success or failure clears
 * the flag and notifies the base class, and close and click are forwarded. Release undoes the
 * subscriptions before destroying the ad.
 */
using UnityEngine;
using System;
using GardeFen.Api;

namespace ElsaDex.Ad
{
    public class ZAdInterInstanceFacebook : ZAdInterInstance
    {
        private GardeFen.Api.InterstitialAd m_interstitial;
        private bool m_isLoading;

        public ZAdInterInstanceFacebook(ZAdInterAdUnit pInterAdUnit)
            : base(pInterAdUnit)
        {
        }

        ~ZAdInterInstanceFacebook()
        {
            Release();
        }

        public override void Release()
        {
            if (m_interstitial != null)
            {
                m_interstitial.OnInterstitialAdDidLoad -= HandleOnAdLoaded;
                m_interstitial.OnInterstitialAdDidFailWithError -= HandleOnAdFailedToLoad;
                m_interstitial.OnInterstitialAdDidClose -= HandleOnAdClosed;
                m_interstitial.OnInterstitialAdDidClick -= HandleOnAdClick;

                m_interstitial.Destroy();
                m_interstitial = null;
            }
        }

        public override bool IsReady()
        {
            // Readiness comes from the ad's IsValid check rather than a loading flag, and is false
            // whenever no ad object exists.
            return m_interstitial != null && m_interstitial.IsValid();
        }

        protected override bool Show()
        {
            if (m_interstitial == null)
                return false;

            m_interstitial.Show();
            return true;
        }

        /// <summary>
        /// Called by both cache paths, so each load starts from a newly created and registered ad,
        /// never a reused one.
        /// </summary>
        private void ResetInterstitial()
        {
            Release();

            m_interstitial = new GardeFen.Api.InterstitialAd(GetAdUnitId());
            m_interstitial.Register(Singleton<ZAd>.Instance.gameObject);

            m_interstitial.OnInterstitialAdDidLoad += HandleOnAdLoaded;
            m_interstitial.OnInterstitialAdDidFailWithError += HandleOnAdFailedToLoad;
            m_interstitial.OnInterstitialAdDidClose += HandleOnAdClosed;
            m_interstitial.OnInterstitialAdDidClick += HandleOnAdClick;
        }

        public override bool Cache()
        {
            if (m_isLoading)
                return false;

            Debug.Log("ZAdInterInstanceFacebook::Cache");

            ResetInterstitial();

            m_isLoading = true;
            m_interstitial.LoadAd();

            return true;
        }

        /// <summary>
        /// Follows the same flow as Cache but hands the bid payload to LoadAdFromBid. The Debug.Log
        /// lines trace each step of this path.
        /// </summary>
        public override bool CacheWithBid(string szBidPayload)
        {
            if (m_isLoading)
                return false;

            Debug.Log("ZAdInterInstanceFacebook::CacheWithBid");

            ResetInterstitial();

            Debug.Log("ZAdInterInstanceFacebook::CacheWithBid, after reset interstitial");

            // The flag is set before the load call so a callback that fires during it leaves the
            // flag cleared.
            m_isLoading = true;
            m_interstitial.LoadAdFromBid(szBidPayload);

            Debug.Log("ZAdInterInstanceFacebook::CacheWithBid, after load inter");

            return true;
        }

        #region Callbacks
        public void HandleOnAdLoaded(object sender, EventArgs args)
        {
            m_isLoading = false;

            ImplAdLoadSucceed();
        }

        /// <summary>
        /// The failure text in args.Message is passed to the base class unchanged.
        /// </summary>
        public void HandleOnAdFailedToLoad(object sender, GardeFen.Api.AdFailedToLoadEventArgs args)
        {
            m_isLoading = false;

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
        #endregion
    }
}
