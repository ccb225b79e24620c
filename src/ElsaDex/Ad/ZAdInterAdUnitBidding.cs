/*
 * An interstitial ad unit that gets its price from a bid before loading. MakeAdRequest starts a
 * bid through a ZAdInterBidding that it creates once and reuses. The answer arrives in
 * OnBidResponse, which sets the unit's eCPM to the bid price and ranks that price against the
 * container's loaded instances. It then either reports a win and loads with the bid payload, or
 * reports a loss.
 */
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAdInterAdUnitBidding : ZAdInterAdUnit, ZAdInterBidding.Listener
    {
        private ZAdInterBidding m_bidding;

        public ZAdInterAdUnitBidding(IInstanceContainer instanceContainer) : base(instanceContainer)
        {
        }

        protected override bool MakeAdRequest()
        {
            // Only one bid may be outstanding at a time. OnBidResponse clears this flag.
            if (m_bIsCaching)
            {
                Debug.LogErrorFormat("MakeAdRequest, fast fail if a bidding is already made");
                return false;
            }

            if (m_bidding == null)
            {
                m_bidding = ZAdInterBidding.Create(this);
            }

            if (m_bidding == null)
            {
                Debug.LogError("ZAdInterAdUnitBidding::MakeAdRequest, Failed to create a valid bidding instance");
                return false;
            }
            // Set before Bid so that a response arriving during Bid itself still finds the flag
            // raised and clears it.
            m_bIsCaching = true;
            m_bidding.SetListener(this);
            m_bidding.Bid();
            return true;
        }

        public void OnBidResponse(ZAdInterBidding.BID_RESPONSE resp)
        {
            // Cleared first so that every response, even a failed one, lets the next MakeAdRequest
            // start a new bid.
            m_bIsCaching = false;
            if (!resp.Loaded)
            {
                Debug.LogError("OnBidResponse, Failed to get bid response");
                return;
            }
            if (m_instanceContainer == null || m_bidding == null)
            {
                Debug.LogErrorFormat("OnBidResponse, Invalid instance of ZAdInterAdUnitBidding, m_instanceContainer is {0}, m_bidding is {1} ", m_instanceContainer, m_bidding);
                m_bidding.NotifyLose(resp.resp);
                return;
            }

            if(!Singleton<ZAd>.Instance.CacheLimitation.IsNewCacheAvailable(GetPartner()))
            {
                Debug.LogWarningFormat("OnBidResponse, reached cache limitation for partner: {0}, skip this ad request", GetPartner());
                m_bidding.NotifyLose(resp.resp);
                return;
            }

            SetEcpm(resp.Price);
            ZAdInterInstance topInst = m_instanceContainer.GetTopEcpmInstance();
            // Example: loaded eCPMs 5, 3, 1 and price 2 give position 2, below the limit of 3, so
            // the bid wins. Price 0.5 gives 3 and loses. An empty container gives 0.
            if ( m_instanceContainer.GetEcpmSequenceOfPrice(resp.Price) < ZAdConstant.BIDDING_WIN_LIMIT_SEQ )
            {
                m_bidding.NotifyWin(resp.resp);
                ZAdInterInstance adInst = GetOrCreateAdInst();
                if (adInst != null)
                {
                    Debug.LogFormat("OnBidResponse, make ad request {0} with bid payload: {1}", GetAdUnitId(), resp.Payload);
                    // Counted against the partner's cache limit before loading starts.
                    Singleton<ZAd>.Instance.CacheLimitation.RecordAdRequest(GetPartner());
                    adInst.CacheWithBid(resp.Payload);
                    Debug.LogFormat("OnBidResponse, after cache with bid for adunit {0}", GetAdUnitId());
                }
            }
            else
            {
                m_bidding.NotifyLose(resp.resp);
            }
        }
    }
}
