/*
 * Shared types for an ad bridge: banner placement and size enums, plus callback delegates for each
 * ad format (banner view, interstitial, native and rewarded video). Each format has a public pair,
 * one with no arguments and one with an error string, and an internal pair that adds an int
 * uniqueId ahead of the same arguments.
 */
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM = 0,
        TOP = 1,
        BOTTOM = 2,
    }

    public enum AdSize
    {
        BANNER_HEIGHT_50 = 0,
        BANNER_HEIGHT_90 = 1,
        RECTANGLE_HEIGHT_250 = 2,
    }

    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    /// <summary>
    /// Reports a single success flag, unlike the other callbacks, which carry either no value or an
    /// error string.
    /// </summary>
    public delegate void FBNativeAdHandlerValidationCallback(bool success);

    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// Bridge settings for registering a test device id and for setting a URL prefix.
    /// </summary>
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);
        void setUrlPrefix(string urlPrefix);
    }
}
