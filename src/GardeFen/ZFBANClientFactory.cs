/*
 * Static builders that return the Android implementations of the bid request and interstitial
 * client interfaces. The instance constructor adds nothing.
 */
using GardeFen.Common;

namespace GardeFen
{
    public class ZFBANClientFactory
    {
        public ZFBANClientFactory()
        {
        }

        public static IBidRequestClient BuildFBAdBidRequestClient()
        {
            return new GardeFen.Android.BidRequestClient();
        }

        public static IInterstitialClient BuildInterstitialClient(string placementId)
        {
            return new GardeFen.Android.InterstitialClient(placementId);
        }
    }
}
