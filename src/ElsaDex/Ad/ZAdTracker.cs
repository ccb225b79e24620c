/*
 * Builds one analytics event and hands it to ZTracking. The constructor prefixes the name with
 * zad_ and records the ad group ID. The SetParam overloads and the Apply methods add keys and
 * return the tracker so calls can chain, and Send logs the event.
 */
using System;
using System.Collections.Generic;

namespace ElsaDex.Ad
{
    public class ZAdTracker
    {
        private string m_strEventName;
        private Dictionary<string, object> m_params = new Dictionary<string, object>();

        public ZAdTracker(string szEventName)
        {
            this.m_strEventName = "zad_" + szEventName;
            // If AdGroupId is null, this entry blocks Send, which drops any event that holds a
            // null value.
            SetParam("adgroup_id", Singleton<ZAd>.Instance.AdGroupId);
        }

        /// <summary>
        /// Copies only non-null values, unlike the single-key overloads, so a map cannot make Send
        /// drop the event.
        /// </summary>
        public ZAdTracker SetParam(Dictionary<string, object> paramMap)
        {
            if (null == paramMap)
            {
                return this;
            }
            foreach (var kv in paramMap)
            {
                if (kv.Value != null)
                {
                    m_params[kv.Key] = kv.Value;
                }
            }
            return this;
        }

        public ZAdTracker SetParam(string szKey, string value)
        {
            m_params[szKey] = value;
            return this;
        }
        public ZAdTracker SetParam(string szKey, bool value)
        {
            m_params[szKey] = value;
            return this;
        }
        public ZAdTracker SetParam(string szKey, int value)
        {
            m_params[szKey] = value;
            return this;
        }

        public ZAdTracker SetParam(string szKey, float value)
        {
            m_params[szKey] = value;
            return this;
        }

        public ZAdTracker ApplyAdInstParam(ZAdInterInstance pAdInst)
        {
            this.ApplyAdUnitParam(pAdInst.GetInterAdUnit());
            // Overwrites any slot set earlier with the instance's show timing.
            m_params["slot"] = pAdInst.GetShowTiming();
            TimeSpan span = DateTime.Now - pAdInst.GetShowTime();
            // Wall-clock seconds since the show time, for example 2500 ms becomes 2.5f.
            float fElapsedSec = (float)(span.TotalMilliseconds / 1000.0);
            m_params["elapsedTime"] = fElapsedSec;
            return this;
        }

        public ZAdTracker ApplyAdUnitParam(ZAdInterAdUnit pAdUnit)
        {
            m_params["partner"] = pAdUnit.GetPartner();
            m_params["adunit_id"] = pAdUnit.GetAdUnitId();
            m_params["is_bidding"] = pAdUnit.IsBidding();
            m_params["ecpm"] = pAdUnit.GetEcpm();
            return this;
        }

        /// <summary>
        /// Logs nothing when any value is null, and raises no error.
        /// </summary>
        public void Send()
        {
            bool bParamsEffective = true;
            foreach(var kv in m_params)
            {
                if(kv.Value == null)
                {
                    bParamsEffective = false;
                    break;
                }
            }
            if(bParamsEffective)
            {
                Singleton<ZTracking>.Instance.LogEvent(m_strEventName, 0, m_params);
            }
        }
    }
}
