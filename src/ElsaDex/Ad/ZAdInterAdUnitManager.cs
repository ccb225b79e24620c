/*
 * Builds and drives the cache requests for the ad units of one ad type from a config list. Init
 * checks every config item against that type, makes one group per group key, and counts the
 * group's capacity and bidding flag. It then creates the units, gives them eCPMs and cache limits,
 * and puts each unit into its group and starts caching it. Init must succeed before UpdateEcpm,
 * CacheAds or Dump are of use. CacheAds and Dump reach only units that joined a group, while
 * UpdateEcpm walks every created unit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAdInterAdUnitManager
    {
        /// <summary>
        /// Only config items of this type are accepted; CreateAdUnit also uses it to choose the
        /// unit class.
        /// </summary>
        private ZADTYPE m_adType;
        private IInstanceContainer instanceContainer;
        /// <summary>
        /// Every unit created from config, including ones that never joined a group.
        /// </summary>
        private List<ZAdInterAdUnit> m_adUnits = new List<ZAdInterAdUnit>();

        /// <summary>
        /// Holds the caller's list itself, so Release clears that same list.
        /// </summary>
        private List<ZAdUnitItem> m_configAdUnits;

        /// <summary>
        /// Keyed by each item's KeyInAdUnitGroup; the units are filed under these keys by
        /// InitAdUnitGroups.
        /// </summary>
        private Dictionary<string, ZAdInterAdUnitGroup> m_adUnitGroups = new Dictionary<string, ZAdInterAdUnitGroup>();

        /// <summary>
        /// Request skipping in CacheAds is on unless the caller passes false.
        /// </summary>
        public ZAdInterAdUnitManager(ZADTYPE adType, bool enableAdRequestOptimization = true)
        {
		    m_adType = adType;
            OptimizeAdRequest = enableAdRequestOptimization;
        }

        public bool OptimizeAdRequest { get; set; }
		
	    public bool Init(IInstanceContainer instanceContainer, List<ZAdUnitItem> configAdUnits)
        {
            // A failure here returns before any state changes, so an earlier setup stays in place.
            if (instanceContainer == null || configAdUnits == null || configAdUnits.Count == 0)
            {
                Debug.LogError(
                    string.Format("ZAdInterAdUnitManager::Init, Failed with invliad parameter: pManager is null or adunitConfig size is empty: {0}",
                    configAdUnits == null ? 0 : configAdUnits.Count));
                return false;
            }

            this.instanceContainer = instanceContainer;
            m_configAdUnits = configAdUnits;

            m_adUnits.Clear();
            m_adUnitGroups.Clear();
            // The first item whose type differs stops the loop and returns false, and groups built
            // from earlier items are kept.
            foreach (ZAdUnitItem adUnit in configAdUnits)
            {

                if (adUnit.AdType != m_adType)
                {
                    Debug.LogError(string.Format("Invalid config, not approprate ad type, m_adType: {0}, adUnit.AdType: {1}", m_adType, adUnit.AdType));
                    return false;
                }

                if (!m_adUnitGroups.ContainsKey(adUnit.KeyInAdUnitGroup))
                {
                    m_adUnitGroups.Add(adUnit.KeyInAdUnitGroup, new ZAdInterAdUnitGroup());
                }

                //默认ad unit group内的网络个数作为初始容量
                if (adUnit.IsInitFloor)
                {
                    // Each IsInitFloor item in a group adds one, so two such items among three in
                    // a group raise its capacity by two.
                    m_adUnitGroups[adUnit.KeyInAdUnitGroup].Capacity = m_adUnitGroups[adUnit.KeyInAdUnitGroup].Capacity + 1;
                }

                // One bidding item is enough to mark its whole group as bidding.
                if (adUnit.IsBidding)
                {
                    m_adUnitGroups[adUnit.KeyInAdUnitGroup].IsBidding = true;
                }
            }
            // Neither call's result is checked, so Init returns true once the config passes
            // validation.
            InitAdUnits();
            InitAdUnitGroups();
            return true;
        }

        public virtual void Release()
        {
            // Throws if Init never succeeded, since m_configAdUnits is still null then.
            m_configAdUnits.Clear();
            m_adUnitGroups.Clear();
            m_adUnits.Clear();
        }

        private ZAdInterAdUnit CreateAdUnit(ZAdUnitItem adUnitItem)
        {
            ZAdInterAdUnit adUnit = null;
            // Bidding is only supported for interstitials, and a non-bidding non-interstitial item
            // gets the rewarded-video class.
            if (adUnitItem.IsBidding)
            {
                if (adUnitItem.AdType == ZADTYPE.INTERSTITIAL)
                {
                    adUnit = new ZAdInterAdUnitBidding(instanceContainer);
                }
                else
                {
                    Debug.LogError("CreateAdUnit, not support bidding adunit for ad types other than interstitial now");
                    return null;
                }
            }
            else
            {
                if (adUnitItem.AdType == ZADTYPE.INTERSTITIAL)
                {
                    adUnit = new ZAdInterAdUnit(instanceContainer);
                }
                else
                {
                    adUnit = new ZAdInterRVAdUnit(instanceContainer);
                }
            }

            // A unit whose own Init fails is dropped, and the null is logged by InitAdUnits.
            if (!adUnit.Init(adUnitItem))
            {
                return null;
            }
            return adUnit;
        }

        private bool InitAdUnits()
        {
            ZAdMediationConfig pMediationConfig = Singleton<ZAd>.Instance.AdMediationConfig ;
            if (pMediationConfig == null)
            {
                return false;
            }

            // The items are re-read from m_configAdUnits, so Init must store the list before this
            // call.
            if (m_configAdUnits.Count == 0)
            {
                return false;
            }
            
            m_adUnits.Clear();

            foreach (ZAdUnitItem item in m_configAdUnits)
            {
                ZAdInterAdUnit adUnit = CreateAdUnit(item);
                if (adUnit == null)
                {
                    Debug.LogError(
                        string.Format("Failed to create ad unit by config: {0}", item.AdUnit));
                    continue;
                }

                // set ecpm
                if (pMediationConfig.HasEcpm(m_adType, item.Partner, item.AdUnit))
                {
                    float ecpm = pMediationConfig.QueryEcpm(m_adType, item.Partner, item.AdUnit);
                    adUnit.SetEcpm(ecpm);
                }

                m_adUnits.Add(adUnit);

                //register networks' cache limitation
                Singleton<ZAd>.Instance.CacheLimitation.RegisterAdCacheLimit(item);
            }
            return true;
        }

        private bool InitAdUnitGroups()
        {
            //将ad unit添加到相应的group里
            foreach (ZAdInterAdUnit pAdUnit in m_adUnits)
            {
                if (pAdUnit == null)
                {
                    continue;
                }
                
                if (!m_adUnitGroups.ContainsKey(pAdUnit.GetKeyInAdUnitGroup()))
                {
                    Debug.LogWarning(string.Format("ZAdInterAdUnitManager::InitAdUnitGroups, Failed to get ad unit group with partner name: {0}",
                        pAdUnit.GetPartner()));
                    continue;
                }
                // A unit joins only if its bidding flag matches its group's. In a group with one
                // bidding and two non-bidding items, the group is bidding, so only the bidding
                // unit is added and cached. A unit that Add rejects is not cached either.
                if (m_adUnitGroups[pAdUnit.GetKeyInAdUnitGroup()].IsBidding == pAdUnit.IsBidding() && m_adUnitGroups[pAdUnit.GetKeyInAdUnitGroup()].Add(pAdUnit))
                {
                    Debug.Log(
                        string.Format("Register ad unit {0}:{1} successfully", pAdUnit.GetPartner(), pAdUnit.GetAdUnitId()));
                    pAdUnit.CacheAd();
                }
            }
            return true;
        }

        public void UpdateEcpm(ZAdMediationConfig pMediationConfig)
        {
            foreach (ZAdInterAdUnit pAdUnit in m_adUnits)
            {
                // Bidding units keep their own price and are never overwritten from config.
                if (pAdUnit.IsBidding())
                {
                    continue;
                }

                // fix ZNCNOADS-178
                // 请求速度要比拿ecpm的速度快。当load信号回来，广告会减少。 入池前，通过这里再补一次Ecpm
	            if (!pMediationConfig.HasEcpm(m_adType, pAdUnit.GetPartner(), pAdUnit.GetAdUnitId()))
                {
                    continue;
                }
		
		        var ecpm = pMediationConfig.QueryEcpm(m_adType, pAdUnit.GetPartner(), pAdUnit.GetAdUnitId());
                // A missing or non-positive eCPM leaves the previous value in place instead of
                // zeroing the unit.
                if (ecpm <= 0)
    			{
                    continue;
                }
                pAdUnit.SetEcpm(ecpm);
            }
        }

        /// <summary>
        /// Walks only grouped units; a null ignoreSet means no unit is excluded.
        /// </summary>
        public void CacheAds(HashSet<ZAdInterAdUnit> ignoreSet)
        {
	        foreach (KeyValuePair<string, ZAdInterAdUnitGroup> valuePair in m_adUnitGroups)
            {
                if (valuePair.Value == null)
                {
                    continue;
                }
                valuePair.Value.VisitAdUnits(delegate(ZAdInterAdUnit pAdUnit)
                {
                    if (ignoreSet != null && ignoreSet.Contains(pAdUnit))
                    {
                        return;
                    }

                    // NC:ZNCNOADS-49 超过最低序位不再请求
                    if (CanSkipAdRequest(pAdUnit))
			        {
                        Debug.LogFormat("ZAdInterAdUnitManager::CacheAds, Skip AdUnit: {0} due to low ecpm {1}",
				            pAdUnit.GetAdUnitId(), pAdUnit.GetEcpm());
        
                        return;
			        }
        
                    pAdUnit.CacheAd();
                });
            }
        }

        private bool CanSkipAdRequest(ZAdInterAdUnit pAdUnit)
        {
            if (!OptimizeAdRequest)
            {
                return false;
            }
        
            // The container ranks this price among known eCPMs; a rank at or above
            // SKIP_ADREQUEST_MIN_COUNT means the request is skipped.
            int seq = this.instanceContainer.GetEcpmSequenceOfPrice(pAdUnit.GetEcpm());
			if (seq < ZAdConstant.SKIP_ADREQUEST_MIN_COUNT)
            {
                return false;
            }
	
            return true;
        }

        /// <summary>
        /// Writes one line per grouped unit: group key, partner enabled state, bidding kind, unit
        /// id, eCPM and cache state. Ungrouped units are left out.
        /// </summary>
        public string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, ZAdInterAdUnitGroup> valuePair in m_adUnitGroups)
            {
                if (valuePair.Value == null)
                {
                    continue;
                }
                List<ZAdInterAdUnit> list = valuePair.Value.ToList();
                foreach (ZAdInterAdUnit item in list)
                {
                    sb.AppendFormat("{0} - {1} - {2} - {3} - {4} - {5}", item.GetKeyInAdUnitGroup(),
                      Singleton<ZAd>.Instance.IsPartnerEnabled(item.GetPartner()) ? "enabled" : "disabled", item.IsBidding() ? "bidding" : "non-bidding", item.GetAdUnitId(),
                      item.GetEcpm(), item.IsCaching ? "caching" : (item.HasCachedAd() ? "cached" : "no cache"));
                    sb.Append("\n");
                }
            }
	        // The request count is static, so it adds up requests from all units of this class,
	        // not only the units here.
	        sb.AppendFormat("Ad Request Total Count: {0}", ZAdInterAdUnit.ms_TotalCacheCount);

            return sb.ToString();
        }
    }
}
