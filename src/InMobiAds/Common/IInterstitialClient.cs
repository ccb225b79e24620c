using System;
using InMobiAds.Api;

namespace InMobiAds.Common
{
    // Interface for an interstitial-ad client.
    internal interface IInterstitialClient
    {
        /// <summary>
        /// OnAdReceived and OnAdLoadSucceeded are separate events, so each needs its own handler.
        /// </summary>
        event EventHandler<EventArgs> OnAdReceived;
        event EventHandler<EventArgs> OnAdLoadSucceeded;
        event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
        /// <summary>
        /// OnAdDisplayFailed and OnAdWillDisplay have no counterpart on the banner client.
        /// </summary>
        event EventHandler<EventArgs> OnAdDisplayFailed;
        event EventHandler<EventArgs> OnAdWillDisplay;
        event EventHandler<EventArgs> OnAdDisplayed; // Invoked when the ad is displayed on screen as mostly full.
        event EventHandler<EventArgs> OnAdDismissed; // Invoked when the ad dismisses the on-screen presence and the app returns to full screen,
        event EventHandler<AdInteractionEventArgs> OnAdInteraction; // Invoked when an ad is clicked. The rendering mode decides the nature of clicks.
        event EventHandler<EventArgs> OnUserLeftApplication; // Invoked when an ad action has caused the user to leave the application.
        event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;
        void CreateInterstitialAd(string placementId);
        void LoadAd();
        /// <summary>
        /// Show returns nothing, so IsReady is the only way here to check that an ad is loaded
        /// before showing it.
        /// </summary>
        bool IsReady();
        void Show();
        void SetKeywords(string keywords);
    }
}
