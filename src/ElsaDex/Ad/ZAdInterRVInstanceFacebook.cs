/*
 * Wraps an Audience Network rewarded video in the shared instance interface. Cache disposes any
 * previous ad, creates a new one for the unit's ID, registers it with ZAd's game object, wires its
 * callbacks to the base class's Impl methods and starts loading. IsReady is the ad's own validity
 * check, and Show refuses when it fails.
 */
using AudienceNetwork;
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAdInterRVInstanceFacebook : ZAdInterRVInstance
    {
        private RewardedVideoAd mRVAd;
        public ZAdInterRVInstanceFacebook(ZAdInterAdUnit pInterAdUnit) : base(pInterAdUnit)
        {
        }

        /// <summary>
        /// Dispose runs before the reference is dropped, and a second Release does nothing because
        /// the field is then null.
        /// </summary>
        public override void Release()
        {
            if (mRVAd != null)
            {
                mRVAd.Dispose();
                mRVAd = null;
            }
        }

        public override bool IsReady()
        {
            return mRVAd != null && mRVAd.IsValid();
        }

        public override bool Cache()
        {
            Release();

            mRVAd = new RewardedVideoAd(GetAdUnitId());
            mRVAd.Register(Singleton<ZAd>.Instance.gameObject);

            // Callbacks are assigned with =, replacing any earlier handler, and all are set before
            // LoadAd so no load result is missed.
            mRVAd.RewardedVideoAdDidLoad = (delegate ()
            {
                Debug.Log("ZAdInterRVInstanceFacebook, RewardedVideo ad loaded.");
                ImplAdLoadSucceed();
            });
            mRVAd.RewardedVideoAdDidFailWithError = (delegate (string error)
            {
                Debug.Log("ZAdInterRVInstanceFacebook, RewardedVideo ad failed to load with error: " + error);
                ImplAdLoadFailed(error);
            });
            // The impression is only logged; no base callback fires.
            mRVAd.RewardedVideoAdWillLogImpression = (delegate ()
            {
                Debug.Log("ZAdInterRVInstanceFacebook, RewardedVideo ad logged impression.");
            });
            mRVAd.RewardedVideoAdDidClick = (delegate ()
            {
                Debug.Log("ZAdInterRVInstanceFacebook, RewardedVideo ad clicked.");
                ImplAdClick();
            });
            mRVAd.RewardedVideoAdDidClose = (delegate ()
            {
                Debug.Log("ZAdInterRVInstanceFacebook, RewardedVideo ad closed");
                ImplAdClose();
            });
            mRVAd.RewardedVideoAdComplete = (delegate ()
            {
                Debug.Log("ZAdInterRVInstanceFacebook, RewardVideo ad complted");
                ImplAdCompleted();
            });


            mRVAd.LoadAd();

            Debug.Log(string.Format("ZAdInterRVInstanceFacebook, cache ad for {0}", GetAdUnitId()));

            // True means the load was requested, not that it succeeded.
            return true;
        }

        protected override bool Show()
        {
            if (!IsReady())
            {
                Debug.LogErrorFormat("ZAdInterRVInstanceFacebook, Ad {0} is not ready", GetAdUnitId());
                return false;
            }

            mRVAd.Show();

            return true;
        }
    }
}
