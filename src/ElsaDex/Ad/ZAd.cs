/*
 * Serves as the one entry point for the game's ads. Init stores the init config, then adds
 * interstitial, rewarded-video and banner manager components and a main-thread dispatcher to the
 * singleton's GameObject. It then loads the mediation config and passes the filtered ad-unit
 * configuration to the three managers. Until Init has created the managers, the show, ready and
 * banner calls return false or 0. Partner switches and the AdMob test-ads flag live here, and each
 * change re-runs the filter and re-initialises all three managers. Work from other threads reaches
 * Unity through ExecuteOnMainThread, which queues it for the next frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAd : Singleton<ZAd>, IDisposable
    {
        private ZAdInterManager m_interAdManager;
        private ZAdInterRVManager m_rvAdManager;
        private ZAdBannerManager m_bannerAdManager;
        private ZAdMediationConfig m_mediationConfig;
        AdHandler m_adHandler;

        private ZAdInitConfig m_adInitConfig; 
        /// <summary>
        /// Created with the singleton, so CacheLimitation is non-null even before Init.
        /// </summary>
        private ZAdCacheLimitation m_CacheLimitation = new ZAdCacheLimitation();
        /// <summary>
        /// One generator instance, handed out through Random to every caller.
        /// </summary>
        private System.Random m_random = new System.Random();

        bool m_admobTestAdsEnabled;
        /// <summary>
        /// Holds only partners that were explicitly switched. A missing key counts as enabled (see
        /// IsPartnerEnabled).
        /// </summary>
        Dictionary<string, bool> m_PartnerEnabled = new Dictionary<string, bool>();

        public System.Random Random
        {
            get { return m_random; }
        }

        public int AdGroupId
        {
            get
            {
                // Valid only after Init has stored the config; before that AdInitConfig is null.
                return AdInitConfig.AdGroupID;
            }
        }

        public ZAdCacheLimitation CacheLimitation
        {
            get
            {
                return m_CacheLimitation;
            }
        }

        public ZAdInitConfig AdInitConfig
        {
            get { return m_adInitConfig; }
        }

        public ZAdMediationConfig AdMediationConfig
        {
            get { return m_mediationConfig; }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns false without creating anything when the config is null. If the mediation config
        /// fails, the managers already exist but are left unconfigured.
        /// </summary>
        public bool Init(ZAdInitConfig initConfig)
        {
            if (null == initConfig)
            {
                Debug.LogError("ZAd::Init, invalid init config");
                return false;
            }
            m_adInitConfig = initConfig;
            m_interAdManager = Create<ZAdInterManager>();
            m_rvAdManager = Create<ZAdInterRVManager>();
            m_bannerAdManager = Create<ZAdBannerManager>();
            m_adHandler = gameObject.AddComponent<AdHandler>();
            ZAdBase.Instance.Init(m_adInitConfig);
            // The filtered configuration is built here but applied only if the mediation config
            // initialises.
            var config = Configuration.ApplyFilter(m_adInitConfig.Conf);
            m_mediationConfig = Create<ZAdMediationConfig>();
            if (!m_mediationConfig.Init(initConfig.AdMediationServerUrl))
            {
                Debug.LogError("ZAd::Init, Failed to init mediation config");
                return false;
            }
            return UpdateAdConfig(config);
        }

        /// <summary>
        /// Every manager is tried even when an earlier one fails, so one bad ad type does not block
        /// the others. The result is true only if all three succeed, and a manager that does not
        /// exist yet (before Init) counts as a failure.
        /// </summary>
        public bool UpdateAdConfig(Configuration configuration)
        {
            bool result = true;
            if (null == m_interAdManager || !m_interAdManager.Init(configuration.GetInterAdUnits()))
            {
                Debug.LogError("ZAd::UpdateAdConfig, Failed to initialize inter ad manager with inter ad configuration");
                result = false;
            }
            if (null == m_rvAdManager || !m_rvAdManager.Init(configuration.GetRVAdUnits()))
            {
                Debug.LogError("ZAd::UpdateAdConfig, Failed to initialize rv ad manager with rv ad configuration");
                result = false;
            }
            if (null == m_bannerAdManager || !m_bannerAdManager.Init(configuration.GetBannerAdUnits()))
            {
                Debug.LogError("ZAd::UpdateAdConfig, Failed to initialize banner ad manager with banner ad configuration");
                result = false;
            }
            return result;
        }

        // Enable or disable an ad partner
        public void EnableAdChannel(string partner, bool enable)
        {
            // The indexer adds or overwrites, so repeated calls keep the last value.
            m_PartnerEnabled[partner] = enable;
            // Dereferences m_adInitConfig, so Init must have run first. The return value is
            // dropped, so failures show only in the log.
            UpdateAdConfig(Configuration.ApplyFilter(m_adInitConfig.Conf));
        }

        // Check if a partner is enabled. A partner is enabled by default
        public bool IsPartnerEnabled(string partner)
        {
            // Example: a partner never set gives true; one set to false gives false.
            return !m_PartnerEnabled.ContainsKey(partner) || m_PartnerEnabled[partner];
        }

        // Enable or disable admob test ads. The flag is disabled default
        public void EnableAdmobTestAds(bool enable)
        {
            m_admobTestAdsEnabled = enable;
            UpdateAdConfig(Configuration.ApplyFilter(m_adInitConfig.Conf));
        }

        // Check if admob test ads are enabled
        public bool isAdmobTestAdsEnabled()
        {
            return m_admobTestAdsEnabled;
        }

        /// <summary>
        /// The Vungle SDK hears of the pause or resume first, then the RV manager gets the same
        /// flag.
        /// </summary>
        public void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                Vungle.onPause();
            }
            else
            {
                Vungle.onResume();
            }
            if (m_rvAdManager != null)
            {
                m_rvAdManager.OnApplicationPause(paused);
            }
        }

        public bool ShowInterAd(string timing, Dictionary<string, string> biInfo)
        {
            return (null != m_interAdManager) && m_interAdManager.ShowAd(timing, biInfo);
        }

        public bool IsInterReady
        {
            get
            {
                return (null != m_interAdManager) && m_interAdManager.IsReady;
            }
        }

        public bool ShowRVAd(string timing, Dictionary<string, string> biInfo)
        {
            return (null != m_rvAdManager) && m_rvAdManager.ShowAd(timing, biInfo);
        }

        public bool IsRVReady
        {
            get
            {
                return (null != m_rvAdManager) && m_rvAdManager.IsReady;
            }
        }

        public bool SetBannerPosition(ZAdBannerManager.Position position)
        {
            return (null != m_bannerAdManager) && m_bannerAdManager.SetPosition(position);
        }

        public bool SetBannerTrackingParams(Dictionary<string, object> paramMap)
        {
            return (null != m_bannerAdManager) && m_bannerAdManager.SetBannerTrackingParams(paramMap);
        }

        public bool ShowBanner()
        {
            return (null != m_bannerAdManager) && m_bannerAdManager.Show();
        }

        public bool HideBanner()
        {
            return (null != m_bannerAdManager) && m_bannerAdManager.Hide();
        }

        /// <summary>
        /// Returns 0 when there is no banner manager, so layout code can subtract the result
        /// without a check.
        /// </summary>
        public int GetBannerHeightInPixels()
        {
            if (m_bannerAdManager == null)
            {
                return 0;
            }
            return m_bannerAdManager.GetBannerHeightInPixels();
        }

        public void AddReadyToLoadBannerInstance(ZAdUnitItem bannerAdUnitItem){
            if (null == m_bannerAdManager)
            {
                return;
            }
            m_bannerAdManager.AddReadyToLoadInstance(bannerAdUnitItem);
        }

        /// <summary>
        /// Calls each manager directly, so it requires a completed Init.
        /// </summary>
        public string DumpDebugAdInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Inter Ad");
            sb.AppendLine(m_interAdManager.Dump());
            sb.AppendLine("RV Ad");
            sb.AppendLine(m_rvAdManager.Dump());
            sb.AppendLine("Banner Ad");
            sb.AppendLine(m_bannerAdManager.Dump());
            sb.AppendLine("Cache Limitation:");
            sb.AppendLine(m_CacheLimitation.Dump());
            return sb.ToString();
        }

        /// <summary>
        /// Callable from any thread. The action runs during the handler's next Update, on Unity's
        /// main thread.
        /// </summary>
        public void ExecuteOnMainThread(System.Action action)
        {
            m_adHandler.executeOnMainThread(action);
        }

        protected override void OnDestroy()
        {
            // The base call marks the singleton destroyed, then the dispatcher component is
            // removed.
            base.OnDestroy();
            m_adHandler.removeFromParent();
        }

        private class AdHandler : MonoBehaviour
        {
            /// <summary>
            /// Static, so one queue is shared by every AdHandler and outlives any one of them.
            /// </summary>
            private readonly static Queue<System.Action> executeOnMainThreadQueue = new Queue<System.Action>();

            public void executeOnMainThread(System.Action action)
            {
                lock (executeOnMainThreadQueue)
                {
                    // Pairs with the lock in Update so other threads can enqueue while the main
                    // thread drains.
                    executeOnMainThreadQueue.Enqueue(action);
                }
            }

            private void Update()
            {
                lock (executeOnMainThreadQueue)
                {
                    // The queue is emptied in one frame while the lock is held. An action that
                    // enqueues another on the main thread re-enters the lock and is run in the
                    // same loop; other threads wait until the drain ends. If an action throws, the
                    // drain stops and the rest wait for the next frame.
                    while (executeOnMainThreadQueue.Count > 0)
                    {
                        executeOnMainThreadQueue.Dequeue()();
                    }
                }
            }

            public void removeFromParent()
            {
                // Destroys only this component, not the GameObject it sits on.
                GameObject.Destroy(this);
            }
        }
    }
}
