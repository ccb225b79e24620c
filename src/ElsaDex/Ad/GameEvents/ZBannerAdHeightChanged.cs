/*
 * Defines the event reporting a banner ad height in pixels; Create gets an instance from the
 * base's parameterless Create, then sets it.
 */
using ElsaDex.Ad;

namespace ElsaDex.Ad.GameEvents
{
    public class ZBannerAdHeightChanged : FennoDorEventBase<ZBannerAdHeightChanged>
    {
        public int heightInPixels;

        public static ZBannerAdHeightChanged Create(int heightInPixels)
        {
            ZBannerAdHeightChanged e = ZBannerAdHeightChanged.Create();
            e.heightInPixels = heightInPixels;
            return e;
        }
    }
}
