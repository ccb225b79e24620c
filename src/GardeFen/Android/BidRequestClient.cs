/*
 * Requests a bid on Android. The caller's callback is stored, and a Java bid request is built with
 * this proxy as its listener. The Java side later calls OnBidResponse, which wraps the response
 * for that callback.
 */
using UnityEngine;

using GardeFen.Common;
using GardeFen.Api;

namespace GardeFen.Android
{
    public class BidRequestClient : AndroidJavaProxy, IBidRequestClient
    {
        System.Action<BidResponse> m_resp;

        public BidRequestClient()
            :base("com.elsadex.fbanu.BidRequestListener")
        {
        }

        public void getAudienceNetworkBidForAppID(string appID, string placementID, BidFormat bidAdFormat, System.Action<GardeFen.Api.BidResponse> onBidResponse)
        {
            // Only one callback is kept. A second request made before the first answers replaces
            // it, so both responses go to the newer callback.
            m_resp = onBidResponse;

            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject javaObject = new AndroidJavaObject("com.elsadex.fbanu.BidRequest", activity, appID, placementID, this))
            {
            }
        }

        public void OnBidResponse(AndroidJavaObject respObj)
        {
            // A null Java response is logged and dropped without invoking the callback.
            if (respObj == null)
            {
                Debug.LogFormat("Invlaid java object from bid response");
                return;
            }

            if (m_resp != null)
            {
                m_resp(new BidResponse(new BidResponseClient(respObj)));
            }
        }
    }
}
