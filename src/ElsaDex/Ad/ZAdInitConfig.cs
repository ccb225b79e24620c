/*
 * Settable holder for ad setup: a mediation server URL, per-network IDs, an integer ad group ID
 * and a Configuration object; the Unity and Vungle instances read their IDs from it through ZAd.
 */
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
    public class ZAdInitConfig
    {
        public ZAdInitConfig()
        {
        }

        public string AdMediationServerUrl { get; set; }

        public string UnityGameID { get; set; }

        public string VungleAppID { get; set; }

        public string FBAppID { get; set; }

        public string AdmobAppID { get; set; }

        public string InMobiAccountID { get; set; }

        public string AolSiteID { get; set; }

        public int AdGroupID { get; set; }

        public Configuration Conf { get; set; }
    }
}
