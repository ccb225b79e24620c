/*
 * Nine bid formats with implicit values 0 to 8; five banner sizes come first, then interstitial,
 * native, rewarded and instream video.
 */
namespace GardeFen.Api
{
    // Enums
    public enum BidFormat
    {
        FBAdBidFormatBanner_300_50,
        FBAdBidFormatBanner_320_50,
        FBAdBidFormatBanner_HEIGHT_50,
        FBAdBidFormatBanner_HEIGHT_90,
        FBAdBidFormatBanner_HEIGHT_250,
        FBAdBidFormatInterstitial,
        FBAdBidFormatNative,
        FBAdBidFormatRewardedVideo,
        FBAdBidFormatInstreamVideo
    }
}
