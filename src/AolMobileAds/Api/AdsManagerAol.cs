/*
 * Wraps a platform interstitial client in one object that game code creates, loads, shows and
 * destroys. The constructor gets the client from the factory, creates it for the ad unit id and
 * attaches one forwarding handler per client event. Each handler re-raises the matching public
 * event with this wrapper as sender. Load, IsLoaded, Show and Destroy pass straight through to
 * that same client.
 */
using UnityEngine;
using System;
using AolMobileAds.Api;

namespace AolMobileAds.Api
{
    public class InterstitialAd
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every method and forwarded event
        /// refers to the same client.
        /// </summary>
        private AolMobileAds.Common.IInterstitialClient m_client;

        public InterstitialAd(string adUnitId)
        {
            m_client = AolMobileAdsClientFactory.BuildInterstitialClient();
            m_client.Create(adUnitId);

            // The lambda reads the OnLoaded field at the moment the client fires, so handlers
            // added after construction still receive it. The null check avoids a
            // NullReferenceException when nobody has subscribed. The seven forwarders below follow
            // the same pattern.
            m_client.OnLoaded += (object sender, EventArgs args) =>
            {
                if (OnLoaded != null)
                {
                    OnLoaded(this, args);
                }
            };

            m_client.OnFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
            {
                if (OnFailedToLoad != null)
                {
                    OnFailedToLoad(this, args);
                }
            };

            m_client.OnShown += (object sender, EventArgs args) =>
            {
                if (OnShown != null)
                {
                    OnShown(this, args);
                }
            };

            m_client.OnShowFailed += (object sender, EventArgs args) =>
            {
                if (OnShowFailed != null)
                {
                    OnShowFailed(this, args);
                }
            };

            m_client.OnClose += (object sender, EventArgs args) =>
            {
                if (OnClose != null)
                {
                    OnClose(this, args);
                }
            };

            m_client.OnClicked += (object sender, EventArgs args) =>
            {
                if (OnClicked != null)
                {
                    OnClicked(this, args);
                }
            };

            m_client.OnLeftApplication += (object sender, EventArgs args) =>
            {
                if (OnLeftApplication != null)
                {
                    OnLeftApplication(this, args);
                }
            };

            m_client.OnExpired += (object sender, EventArgs args) =>
            {
                if (OnExpired != null)
                {
                    OnExpired(this, args);
                }
            };
        }

        public event EventHandler<EventArgs> OnLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnFailedToLoad;

        public event EventHandler<EventArgs> OnShown;

        public event EventHandler<EventArgs> OnShowFailed;

        public event EventHandler<EventArgs> OnClose;

        public event EventHandler<EventArgs> OnClicked;

        public event EventHandler<EventArgs> OnLeftApplication;

        public event EventHandler<EventArgs> OnExpired; 

        /// <summary>
        /// Calls Create again on the existing client with the given id; the constructor has already
        /// made one such call.
        /// </summary>
        public void Create(string adUnitId)
        {
            m_client.Create(adUnitId);
        }

        public void Load()
        {
            m_client.Load();
        }

        public bool IsLoaded()
        {
            return m_client.IsLoaded();
        }

        public void Show()
        {
            m_client.Show();
        }

        public void Destroy()
        {
            m_client.Destroy();
        }
    }

    /// <summary>
    /// Carries the load failure text; Message stays null unless something sets it.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs() : base()
        {
        }

        public string Message { get; set; }
    }
}
