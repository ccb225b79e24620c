/*
 * Seven screen anchors for placing an ad, numbered 0 (TopLeft) to 6 (BottomRight).
 */
namespace InMobiAds.Api {
    public enum InMobiAdPosition {
        TopLeft,
        TopCenter,
        TopRight,
        Centered,
        BottomLeft,
        BottomCenter,
        BottomRight
    };
}
