/*
 * Starts ad network SDKs once per process. Init stores the config, then initializes AdMob and then
 * InMobi, and each network has its own flag so repeat calls skip a network that is already
 * started. Init must receive the config before any per-network initializer reads its IDs.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using InMobiAds.Api;
using AolMobileAds.Api;

namespace ElsaDex.Ad
{
    public class ZAdBase : Singleton<ZAdBase>
    {
        private bool m_admobInitialized;
        private bool m_inmobiInitialized;
        private bool m_aolInitialized;
        private ZAdInitConfig m_initConfig;

        public ZAdBase()
        {
        }

        public bool Init(ZAdInitConfig initConfig)
        {
            bool ret = true;
            m_initConfig = initConfig;
            // && short-circuits, so InMobi starts only if AdMob reports success; both shown
            // initializers return true on every path, so both run.
            ret = ret && InitAdmob();
            ret = ret && InitInmobi();
            return ret;
        }

        // admob
        private bool InitAdmob()
        {
            if (m_admobInitialized)
            {
                return true;
            }
            InitAdmobImpl(m_initConfig.AdmobAppID);
            // The flag is set only after the SDK call returns, so an exception there leaves it
            // false and a later Init tries again.
            m_admobInitialized = true;
            return true;
        }

        private void InitAdmobImpl(string appId)
        {
            GoogleMobileAds.Api.MobileAds.Initialize(appId);
        }

        // inmobi
        private bool InitInmobi()
        {
            if (m_inmobiInitialized)
            {
                return true;
            }
            InitInmobiImpl(m_initConfig.InMobiAccountID);
            m_inmobiInitialized = true;
            return true;
        }

        // aol
        private bool InitAol()
        {
            if (m_aolInitialized)
            {
                return true;
            }
            InitAolImpl(m_initConfig.AolSiteID);
            m_aolInitialized = true;
            return true;
        }

        private void InitInmobiImpl(string accountId)
        {
            // Any exception from the plugin constructor is discarded, so InitInmobi still sets its
            // flag and reports true.
            try {
                InMobiPlugin inmobi = new InMobiPlugin(accountId);
            } catch (System.Exception) {}
        }

        private void InitAolImpl(string siteId)
        {
            AolMobileAds.Api.MobileAds.Initialize(siteId);
        }
    }
}
