/*
 * Shared constants for the ad code: timing limits, retry settings, storage keys and partner name
 * strings. The static readonly fields are read at run time. The const fields are copied into
 * calling code when it compiles, so changing one needs every user rebuilt.
 */
namespace ElsaDex.Ad
{
    public class ZAdConstant
    {
        public static readonly int CACHE_AD_OVERDUE_SECONDS = 30 * 60;
        public static readonly int AD_RELOAD_COUNT_LIMIT = 3;
        /// <summary>
        /// ZAdInterAdUnitBidding wins a bid only when the price ranks at a position below this
        /// value, that is at index 0, 1 or 2.
        /// </summary>
        public static readonly int BIDDING_WIN_LIMIT_SEQ = 3;
        public static readonly int SKIP_ADREQUEST_MIN_COUNT = 3;
        public const float LOADING_BANNER_INTERVAL = 20f;
        public const float LOADING_BANNER_RETRY_RANGE = 600f;
        public const float RETRY_MIN_SECONDS = 5f;
        public const float RETRY_VAR_SECONDS = 3f;

        public static readonly int SECONDS_INTERVAL_CACHE_AD_VALID_TIME = 30 * 60;
        /// <summary>
        /// 2700 seconds is 45 minutes, longer than the 1800 of
        /// SECONDS_INTERVAL_CACHE_AD_VALID_TIME.
        /// </summary>
        public static readonly int SECONDS_INTERVAL_CACHE_RV_AD_VALID_TIME = 2700;
        public static readonly int SECONDS_INTERVAL_BIDDING_RESPONSE_VALID_TIME = 25 * 60;

        public static readonly string AD_CONFIG_MEDIATION_ECPM_MAP_KEY = "ad.config.mediation.ecpm.map.key";
        public static readonly string AD_CONFIG_LATEST_KEY = "ad.config.latest.key";
        public static readonly string AD_REMOTE_CONFIG_STORAGE_KEY = "ad.remoteconfig";

        public static readonly string AD_REMOVED_BY_PURCHASED = "ad.removedbypurchase";
        public static readonly string AD_LAST_GUIDE_PURCHASE_TO_REMOVE_AD_TIME = "ad.guidepurchase.lastshowtime";

        public const string PARTNER_ADMOB = "admob";
        public const string PARTNER_FACEBOOK = "facebook";
        public const string PARTNER_AOL = "aol";
        public const string PARTNER_INMOBI = "inmobi";
        public const string PARTNER_IRON_SOURCE = "ironSource";
        public const string PARTNER_UNITY = "unity";
        public const string PARTNER_VUNGLE = "vungle";
    }
}
