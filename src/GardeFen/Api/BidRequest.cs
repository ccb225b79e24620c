/*
 * A thin front that forwards a bid request to a client built by ZFBANClientFactory.
 */
using GardeFen.Common;
using System;
using UnityEngine;

namespace GardeFen.Api
{
    public class BidRequest
    {
        private IBidRequestClient client;

        public BidRequest()
        {
            // Each BidRequest gets its own client from the factory.
            this.client = ZFBANClientFactory.BuildFBAdBidRequestClient();
        }

        public void getAudienceNetworkBidForAppID(string appID, string placementID, BidFormat bidAdFormat, Action<BidResponse> onBidResponse)
        {
            this.client.getAudienceNetworkBidForAppID(appID, placementID, bidAdFormat, onBidResponse);
        }
    }
}
