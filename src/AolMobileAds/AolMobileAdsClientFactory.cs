using AolMobileAds.Common;

namespace AolMobileAds
{
    public class AolMobileAdsClientFactory
    {
        public AolMobileAdsClientFactory()
        {
        }

        /// <summary>
        /// Always returns the Android clients, as ZFBANClientFactory does for GardeFen.
        /// </summary>
        public static IInterstitialClient BuildInterstitialClient()
        {
            return new AolMobileAds.Android.InterstitialClient();
        }

        public static IMobileAdsClient MobileAdsInstance()
        {
            return AolMobileAds.Android.MobileAdsClient.Instance;
        }
    }
}
