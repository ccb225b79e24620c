/*
 * Coordinates one ad type across two managers: the instance manager holds cached ad instances and
 * shows them, and the ad-unit manager, initialized with the instance manager and the configured
 * units, drives caching. Init must succeed before ShowAd or Dump. ShowAd hands each outcome back
 * to the ad-unit manager through CacheAds, and a mediation-config event refreshes eCPM values and
 * the instance queue order.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
    public class ZAdInterManager : ZComponentBase
    {
        private ZAdInterAdUnitManager m_pAdUnitMgr;
        private ZAdInterInstanceManager m_pInstanceMgr;
        protected ZADTYPE mAdType;
        protected string mClassTag;

        public ZAdInterManager()
        {
            this.mClassTag = "ZAdInterManager";
            mAdType = ZADTYPE.INTERSTITIAL;
        }

        public ZAdInterInstanceManager InterInstanceManager { get { return m_pInstanceMgr; } }

        public bool Init(List<ZAdUnitItem> configAdUnits)
        {
            // Release runs first so a repeated Init replaces both managers; the instance manager
            // is built before the ad-unit manager because the latter's Init takes it.
            this.Release();
            this.m_pInstanceMgr = new ZAdInterInstanceManager();
            if (!this.m_pInstanceMgr.Init())
            {
                Debug.LogError(mClassTag + "::Init, Failed to initialize inter instance mgr");
                return false;
            }

            this.m_pAdUnitMgr = new ZAdInterAdUnitManager(mAdType, true);
            if (!this.m_pAdUnitMgr.Init(this.m_pInstanceMgr, configAdUnits))
            {
                Debug.LogError(mClassTag + "::Init, Failed to initialize inter adunit mgr");
                return false;
            }

            //Allow mediation to update ecpm
            GetEventComp().Listen<ZAdMediationConfigUpdated>(evt =>
            {
                var config = evt.config;
                if (m_pAdUnitMgr != null)
                {
                    m_pAdUnitMgr.UpdateEcpm(config);
                }

                if (m_pInstanceMgr != null)
                {
                    m_pInstanceMgr.UpdateQueueSequence();
                }
            });

            return true;
        }

      
        public virtual void Release()
        {
            if (this.m_pInstanceMgr != null)
            {
                this.m_pInstanceMgr.Release();
                this.m_pInstanceMgr = null;
            }

            if (this.m_pAdUnitMgr != null)
            {
                this.m_pAdUnitMgr.Release();
                this.m_pAdUnitMgr = null;
            }

        }

        public bool IsReady
        {
            get
            {
                return m_pInstanceMgr != null && m_pInstanceMgr.IsReady();
            }
        }

        public bool ShowAd(string timing, Dictionary<string, string> biInfo)
        {
            if (this.m_pAdUnitMgr == null)
            {
                Debug.LogError(mClassTag + ", Not initialized yet!");
                return false;
            }

            var adInfo = this.m_pInstanceMgr.ShowAd(mAdType, timing, biInfo);

            // On a miss, a tracker event records the slot with matched and result set to false,
            // and CacheAds(null) asks for caching with no unit marked as used.
            if (adInfo == null)
            {
                //Show ad failed, due to not cached yet
                Debug.LogWarning(mClassTag + "::ShowAd, Failed to show ad, due to instance mgr failure");
                new ZAdTracker(mAdType.ToString().ToLower()).SetParam("matched", false).SetParam("slot", timing).SetParam("result", false).Send();
                this.m_pAdUnitMgr.CacheAds(null);
                return false;
            }

            // On success the unit that served the ad goes to CacheAds as the only member of the
            // used set.
            HashSet<ZAdInterAdUnit> usedAdUnits = new HashSet<ZAdInterAdUnit>();
            usedAdUnits.Add(adInfo.GetInterAdUnit());

            this.m_pAdUnitMgr.CacheAds(usedAdUnits);

            return true;
        }

        /// <summary>
        /// Needs Init to have succeeded: both managers are dereferenced without a null check.
        /// </summary>
        public string Dump()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("AdUnits:");
            builder.AppendLine(m_pAdUnitMgr.Dump());
            builder.AppendLine("Cached Stack:");
            builder.AppendLine(m_pInstanceMgr.Dump());
            return builder.ToString();
        }
    }
}
