/*
 * Bid request contract; the result comes back through the callback, not a return value.
 */
using GardeFen.Api;
using System;

namespace GardeFen.Common
{
    public interface IBidRequestClient
    {
        void getAudienceNetworkBidForAppID(string appID, string placementID, BidFormat bidAdFormat, Action<BidResponse> onBidResponse);

    }
}
