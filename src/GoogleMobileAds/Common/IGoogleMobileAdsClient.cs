using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Keys for GetImageByteArray and GetText are asset names, as listed by GetAvailableAssetNames.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
    /// <summary>
    /// These settings apply to the whole app, not to one ad.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ads Unity plugin.
        void Initialize(string appId);

        // Set the app's audio volume.
        void SetApplicationVolume(float volume);

        // Set the app's muted state.
        void SetApplicationMuted(bool muted);

        // Sets whether the app is paused on background.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
