/*
 * Adapts an InMobi interstitial to the shared instance interface. Cache builds a new ad object for
 * the unit's ID, routes its loaded, failed, dismissed and left-application events to the base
 * class's Impl callbacks, and starts the load; IsReady and Show then act on that object. Release
 * only drops the reference, so each Cache works on a fresh object.
 */
using System;

namespace ElsaDex.Ad
{
    public class ZAdInterInstanceInmobi : ZAdInterInstance
    {
        private InMobiAds.Api.InterstitialAd m_interstitial;

        public ZAdInterInstanceInmobi(ZAdInterAdUnit pInterAdUnit) : base(pInterAdUnit)
        {
        }

        ~ZAdInterInstanceInmobi()
        {
            this.Release();
        }

        public override void Release()
        {
            if (m_interstitial != null)
            {
                m_interstitial = null;
            }
        }

        public override bool IsReady()
        {
            return m_interstitial != null && m_interstitial.isReady();
        }

        protected override bool Show()
        {
            if (m_interstitial != null)
            {
                m_interstitial.Show();
                return true;
            }

            return false;
        }

        public override bool Cache()
        {
            // Clearing the old ad first means a constructor that throws leaves the field null, so
            // the check below returns false rather than keeping a stale ad.
            this.Release();
            try
            {
                m_interstitial = new InMobiAds.Api.InterstitialAd(GetAdUnitId());
            }
            catch (Exception)
            {
            }

            if (m_interstitial == null)
            {
                return false;
            }

            // Called when an ad request has successfully loaded.
            m_interstitial.OnAdLoadSucceeded += HandleOnAdLoaded;

            // Called when an ad request fails to load.
            m_interstitial.OnAdLoadFailed += HandleOnAdFailedToLoad;

            // Called when the interstitial ad is closed.
            m_interstitial.OnAdDismissed += HandleOnAdClosed;

            // Called when the user leaves the application after clicking on an ad.
            m_interstitial.OnUserLeftApplication += HandleOnAdClick;

            // True is returned once the load is requested; the outcome arrives later through
            // HandleOnAdLoaded or HandleOnAdFailedToLoad.
            m_interstitial.LoadAd();

            return true;
        }

        #region InMobi events
        public void HandleOnAdLoaded(object sender, EventArgs args)
        {
            ImplAdLoadSucceed();
        }

        public void HandleOnAdFailedToLoad(object sender, InMobiAds.Api.AdLoadFailedEventArgs args)
        {
            ImplAdLoadFailed(args.Error);
        }

        public void HandleOnAdClosed(object sender, EventArgs args)
        {
            ImplAdClose();
        }

        /// <summary>
        /// Leaving the application after a click is reported as the click itself.
        /// </summary>
        public void HandleOnAdClick(object sender, EventArgs args)
        {
            ImplAdClick();
        }
        #endregion
    }
}
