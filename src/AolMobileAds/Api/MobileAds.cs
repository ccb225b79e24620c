/*
 * Static entry point that forwards Initialize(siteId) to a single client from
 * AolMobileAdsClientFactory, fetched once when the type's static fields initialize.
 */
using AolMobileAds.Common;

namespace AolMobileAds.Api
{
    public class MobileAds
    {
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        public MobileAds() { }

        public static void Initialize(string siteId)
        {
            client.Initialize(siteId);
        }

        private static IMobileAdsClient GetMobileAdsClient()
        {
            return AolMobileAdsClientFactory.MobileAdsInstance();
        }
    }
}
