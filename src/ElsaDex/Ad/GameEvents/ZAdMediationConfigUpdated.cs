/*
 * Defines the event that hands a ZAdMediationConfig to listeners; Create builds a fresh instance
 * and attaches the config.
 */
using ElsaDex.Ad;

namespace ElsaDex.Ad.GameEvents
{
    public class ZAdMediationConfigUpdated : FennoDorEventBase<ZAdMediationConfigUpdated>
    {
        public ZAdMediationConfig config;

        public static ZAdMediationConfigUpdated Create(ZAdMediationConfig config)
        {
            ZAdMediationConfigUpdated e = new ZAdMediationConfigUpdated();
            e.config = config;
            return e;
        }
    }
}
