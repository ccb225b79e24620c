/*
 * Java class names and a static field name that the Android interop code uses to reach the ad
 * listener, the interstitial, the ads client and the player's current activity.
 */
namespace AolMobileAds.Android
{
    public static class Constants
    {
        public const string AD_LISTENER_CLASS_NAME = "com.elsadex.aolau.UnityAdListener";
        public const string UNITY_ACTIVITY_CLASS_NAME = "com.unity3d.player.UnityPlayer";
        public const string INTERSTITIAL_CLASS_NAME = "com.elsadex.aolau.Interstitial";
        public const string MOBILE_ADS_CLIENT_CLASS_NAME = "com.elsadex.aolau.MobileAdsClient";
        public const string CURRENT_ACTIVITY_FIELD_NAME = "currentActivity";
    }
}
