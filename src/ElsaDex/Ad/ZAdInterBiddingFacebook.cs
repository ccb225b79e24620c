/*
 * Requests an Audience Network interstitial bid through GardeFen's BidRequest and turns the reply
 * into a BID_RESPONSE for the listener. The reply may arrive off the main thread, so building the
 * response and calling the listener are posted through ZAd.ExecuteOnMainThread. The raw
 * BidResponse is kept in resp so the win or loss can later be reported through NotifyWin or
 * NotifyLose.
 */
using GardeFen.Api;

namespace ElsaDex.Ad
{
    public class ZAdInterBiddingFacebook : ZAdInterBidding
    {
        public ZAdInterBiddingFacebook(ZAdInterAdUnit adUnit) : base(adUnit) {
        }
        public override void Bid()
        {
            UnityEngine.Debug.LogFormat("ZAdInterBiddingFacebook:Bid, {0} {1}", System.DateTime.Now, this.GetAdUnitId());
            // Each call makes a new BidRequest. GetListener runs only when the queued action does,
            // so a listener must be set by then.
            new GardeFen.Api.BidRequest().getAudienceNetworkBidForAppID(GetAppId(), GetAdUnitId(), GardeFen.Api.BidFormat.FBAdBidFormatInterstitial, new System.Action<GardeFen.Api.BidResponse>(bidResp => {
                UnityEngine.Debug.LogFormat("ZAdInterBiddingFacebook:Bid:Resp, {0} {1}, {2}, {3}", System.DateTime.Now, this.GetAdUnitId(), bidResp.isSuccess(), bidResp.getErrorMessage());
                ZAd.Instance.ExecuteOnMainThread(()=>{
                    if(bidResp.isSuccess()){
                        ZAdInterBidding.BID_RESPONSE currentResp = new ZAdInterBidding.BID_RESPONSE();
                        currentResp.Loaded = true;
                        currentResp.Payload = bidResp.getPayload();
                        // Stamped when the main-thread action runs, not when the reply arrived.
                        currentResp.LoadedTimestamp = System.DateTime.Now;
                        currentResp.Price = bidResp.getPrice();
                        currentResp.errorMessage = bidResp.getErrorMessage();
                        currentResp.resp = bidResp;
                        GetListener().OnBidResponse(currentResp);
                        UnityEngine.Debug.LogFormat("After succeed OnBidResponse, {0}", bidResp);
                    }else{
                        // On failure, Price stays 0 and Payload stays null.
                        ZAdInterBidding.BID_RESPONSE currentResp = new ZAdInterBidding.BID_RESPONSE();
                        currentResp.Loaded = false;
                        currentResp.errorMessage = bidResp.getErrorMessage();
                        currentResp.resp = bidResp;
                        GetListener().OnBidResponse(currentResp);
                        UnityEngine.Debug.LogFormat("After failed OnBidResponse, {0}", bidResp.getErrorMessage());
                    }
                });
            }));
        }

        public override void NotifyWin(object obj)
        {
            // Only the BidResponse stored in BID_RESPONSE.resp is accepted; anything else, null
            // included, throws ArgumentException.
            BidResponse bidResp = obj as BidResponse;
            if (bidResp != null){
                bidResp.notifyWin();
                UnityEngine.Debug.LogFormat("After notifyWin, {0}", bidResp);
                return;
            }
            throw new System.ArgumentException("Object is not a BidResponse instance!");
        }

        public override void NotifyLose(object obj)
        {
            // Same check as NotifyWin, reporting a loss instead.
            BidResponse bidResp = obj as BidResponse;
            if (bidResp != null){
                bidResp.notifyLoss();
                UnityEngine.Debug.LogFormat("After notifyLoss, {0}", bidResp);
                return;
            }
            throw new System.ArgumentException("Object is not a BidResponse instance!");
        }
    }
}
