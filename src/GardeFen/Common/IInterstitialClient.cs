using UnityEngine;
using GardeFen.Api;

using System;

namespace GardeFen.Common
{
    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnInterstitialAdDidLoad;                 // Raised when an ad is successfully loaded
        event EventHandler<EventArgs> OnInterstitialAdWillLogImpression;       // Raised before logging a displayed impression
        event EventHandler<AdFailedToLoadEventArgs> OnInterstitialAdDidFailWithError;   // Raised if an ad failed to load with error
        event EventHandler<EventArgs> OnInterstitialAdDidClick;                // Raised when an ad is clicked
        event EventHandler<EventArgs> OnInterstitialAdWillClose;               // Raised before an ad interstitial is about to close
        event EventHandler<EventArgs> OnInterstitialAdDidClose;                // Raised when an ad interstitial has been closed

        /// <summary>
        /// After Destroy the ad should not be loaded or shown again.
        /// </summary>
        void Destroy();
        // <summary>
        // Destroy the ad.
        // </summary>
        void Register(GameObject gameObject);
        // <summary>
        // Registers GameObjects and Handlers for the Events.
        // </summary>
        void LoadAd();
        // <summary>
        // Loads the ad from Meta Audience Network.
        // </summary>
        void LoadAdFromBid(string bidPayload);
        // <summary>
        // Loads the ad from Meta Audience Network using a Bidding String.
        // </summary>
        bool IsValid();
        // <summary>
        // Returns true if the ad is loaded and ready to be displayed.
        // </summary>
        bool Show();
        // <summary>
        // Shows the ad.
        // </summary>
    }
}
