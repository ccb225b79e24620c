/*
 * Abstract base for a header-bidding request tied to one interstitial ad unit. A subclass runs Bid
 * and reports the result to the registered Listener. The caller then reports the outcome with
 * NotifyWin or NotifyLose, passing back the response's resp object.
 */
using UnityEngine;
using System;

namespace ElsaDex.Ad
{
    public abstract class ZAdInterBidding
    {
        public interface Listener{
            void OnBidResponse(BID_RESPONSE resp);
        }
        public struct BID_RESPONSE{
            public bool Loaded;
            public float Price;
            public string Payload;
            public DateTime LoadedTimestamp;
            public string errorMessage;
            /// <summary>
            /// The partner's raw response, to be handed back to NotifyWin or NotifyLose.
            /// </summary>
            public object resp;
        }
        protected Listener m_listener;
        protected ZAdInterAdUnit m_adUnit;
        public abstract void Bid();
        public abstract void NotifyWin(object resp);
        public abstract void NotifyLose(object resp);
        public ZAdInterBidding(ZAdInterAdUnit adUnit)
        {
            m_adUnit = adUnit;
        }
        /// <summary>
        /// Only "facebook" maps to a subclass, and any other partner returns null, so callers must
        /// check. A null unit throws.
        /// </summary>
        public static ZAdInterBidding Create(ZAdInterAdUnit adUnit)
        {
            if (null == adUnit)
            {
                throw new ArgumentNullException("adUnit");
            }
            switch (adUnit.GetPartner())
            {
                case "facebook":
                    return new ZAdInterBiddingFacebook(adUnit);
            }
            return null;
        }
        public Listener GetListener(){
            return m_listener;
        }
        public void SetListener(Listener listener){
            m_listener = listener;
        }
        public string GetAdUnitId()
        {
            return m_adUnit.GetAdUnitId();
        }
        /// <summary>
        /// Reads the app ID from ZAd, so ZAd must be initialised.
        /// </summary>
        protected string GetAppId(){
            return ZAd.Instance.AdInitConfig.FBAppID;
        }
    }
}
