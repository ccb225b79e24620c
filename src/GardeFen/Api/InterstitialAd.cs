/*
 * Wraps a platform interstitial client built by ZFBANClientFactory for a placement ID. The
 * constructor forwards each of the client's six events to the matching public event with this
 * wrapper as sender, raising it only when someone is subscribed. The other methods delegate to the
 * client and do nothing, or return false, once Destroy has released it.
 */
using System;
using GardeFen.Common;

namespace GardeFen.Api
{

    public class InterstitialAd
    {
        public InterstitialAd(string placementId)
        {
            this.m_client = ZFBANClientFactory.BuildInterstitialClient(placementId);

            // Each lambda replaces the client as sender with this wrapper and forwards the args
            // unchanged; an event with no subscribers is null, so the check skips the call.
            m_client.OnInterstitialAdDidLoad += (sender, args) =>
            {
                if(this.OnInterstitialAdDidLoad != null)
                {
                    this.OnInterstitialAdDidLoad(this, args);
                }
            };

            m_client.OnInterstitialAdWillLogImpression += (sender, args) =>
            {
                if(this.OnInterstitialAdWillLogImpression != null)
                {
                    this.OnInterstitialAdWillLogImpression(this, args);
                }
            };

            m_client.OnInterstitialAdDidFailWithError += (sender, args) =>
            {
                if(this.OnInterstitialAdDidFailWithError != null)
                {
                    this.OnInterstitialAdDidFailWithError(this, args);
                }
            };

            m_client.OnInterstitialAdDidClick += (sender, args) =>
            {
                if(this.OnInterstitialAdDidClick != null)
                {
                    this.OnInterstitialAdDidClick(this, args);
                }
            };

            m_client.OnInterstitialAdWillClose += (sender, args) =>
            {
                if(this.OnInterstitialAdWillClose != null)
                {
                    this.OnInterstitialAdWillClose(this, args);
                }
            };

            m_client.OnInterstitialAdDidClose += (sender, args) =>
            {
                if(this.OnInterstitialAdDidClose != null)
                {
                    this.OnInterstitialAdDidClose(this, args);
                }
            };
        }

        /// <summary>
        /// After Destroy the client is null, so later Register, LoadAd and LoadAdFromBid do nothing
        /// and IsValid and Show return false; a second Destroy is a no-op.
        /// </summary>
        public void Destroy()
        {
            if (this.m_client != null)
            {
                this.m_client.Destroy();
                this.m_client = null;
            }
        }

        public void Register(UnityEngine.GameObject gameObject)
        {
            if(this.m_client != null)
            {
                this.m_client.Register(gameObject);
            }
        }

        public void LoadAd()
        {
            if(this.m_client != null)
            {
                this.m_client.LoadAd();
            }
        }

        /// <summary>
        /// Loads from a bid payload string instead of a plain request, when the client exists.
        /// </summary>
        public void LoadAdFromBid(string bidPayload)
        {
            if(this.m_client != null)
            {
                this.m_client.LoadAdFromBid(bidPayload);
            }
        }

        /// <summary>
        /// False without a client; otherwise the client's own validity.
        /// </summary>
        public Boolean IsValid()
        {
            if(this.m_client == null)
            {
                return false;
            }

            return this.m_client.IsValid();
        }

        public Boolean Show()
        {
            if(this.m_client == null)
            {
                return false;
            }

            return this.m_client.Show();
        }


        public event System.EventHandler<System.EventArgs> OnInterstitialAdDidLoad;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdWillLogImpression;
        /// <summary>
        /// Only the failure event carries data, a message in AdFailedToLoadEventArgs.
        /// </summary>
        public event System.EventHandler<AdFailedToLoadEventArgs> OnInterstitialAdDidFailWithError;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdDidClick;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdWillClose;
        public event System.EventHandler<System.EventArgs> OnInterstitialAdDidClose;

        private IInterstitialClient m_client;
    }

    public class AdFailedToLoadEventArgs : System.EventArgs
    {
        public String Message { get; set; }
    }
}
