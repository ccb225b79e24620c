/*
 * Contracts for platform ad clients. An interstitial client is created for an ad unit, then
 * loaded, checked, shown and destroyed, and it reports each lifecycle stage through its events; a
 * separate client only takes a site id to initialize.
 */
using System;
using AolMobileAds.Api;

namespace AolMobileAds.Common
{
    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnFailedToLoad;
        event EventHandler<EventArgs> OnShown;
        event EventHandler<EventArgs> OnShowFailed;
        event EventHandler<EventArgs> OnClose;
        event EventHandler<EventArgs> OnClicked;
        event EventHandler<EventArgs> OnLeftApplication;
        event EventHandler<EventArgs> OnExpired;

        void Create(string adUnitId);

        void Load();

        bool IsLoaded();

        void Show();

        void Destroy();
    }

    public interface IMobileAdsClient
    {
        void Initialize(string siteId);
    }
}
