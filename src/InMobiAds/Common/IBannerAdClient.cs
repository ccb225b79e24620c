using System;

using InMobiAds.Api;

namespace InMobiAds.Common
{
    // Interface for a banner-ad client. 
    internal interface IBannerAdClient
    {

        /// <summary>
        /// A load ends in one of these two events; only the failure case carries details, in
        /// AdLoadFailedEventArgs.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoadSucceeded;
        event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
        event EventHandler<EventArgs> OnAdDisplayed; // Invoked when the ad is displayed on screen as mostly full.
        event EventHandler<EventArgs> OnAdDismissed; // Invoked when the ad dismisses the on-screen presence and the app returns to full screen,
        event EventHandler<AdInteractionEventArgs> OnAdInteraction; // Invoked when an ad is clicked. The rendering mode decides the nature of clicks.
        event EventHandler<EventArgs> OnUserLeftApplication; // Invoked when an ad action has caused the user to leave the application.
        event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

        /// <summary>
        /// position is a plain int, not InMobiAdPosition, so a caller holding the enum must cast
        /// it.
        /// </summary>
        void CreateBannerAd(string placementId, int width, int height, int position);
        void SetKeywords(string keywords);
        void SetEnableAutoRefresh(bool flag);
        void SetRefreshInterval(int interval);
        void LoadAd();
        void DestroyBannerAd();
    }
}
