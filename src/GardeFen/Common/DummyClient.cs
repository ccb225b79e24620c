/*
 * Stands in for IBidRequestClient where no bidding runs. The request method does nothing and never
 * invokes the callback.
 */
using System;

using UnityEngine;

using GardeFen.Api;

namespace GardeFen.Common
{
    public class DummyClient: IBidRequestClient
    {
        public DummyClient()
        {
        }

        public void getAudienceNetworkBidForAppID(string appID, string placementID, BidFormat bidAdFormat, System.Action<BidResponse> onBidResponse)
        {
        }
    }
}
