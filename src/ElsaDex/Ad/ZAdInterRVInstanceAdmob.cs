/*
 * Drives rewarded video through the Google Mobile Ads process-wide RewardBasedVideoAd singleton
 * rather than a per-instance ad object. The constructor subscribes handlers to the singleton's
 * events, so each constructed instance hears every load, completion and close of that shared ad,
 * and readiness is the singleton's loaded state rather than anything tied to this unit.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAdInterRVInstanceAdmob : ZAdInterRVInstance
    {
        public ZAdInterRVInstanceAdmob(ZAdInterAdUnit pInterAdUnit) : base(pInterAdUnit)
        {
            RewardBasedVideoAd.Instance.OnAdFailedToLoad += (sender, e) =>
            {
                Debug.Log("ZAdInterRVInstanceAdmob, Failed to load ad: " + e.Message);
                ImplAdLoadFailed(e.Message);
            };

            RewardBasedVideoAd.Instance.OnAdLoaded += (sender, e) =>
            {
                Debug.Log("ZAdInterRVInstanceAdmob, Load ad succeed, current ad load state is: " + RewardBasedVideoAd.Instance.IsLoaded());
                ImplAdLoadSucceed();
            };

            RewardBasedVideoAd.Instance.OnAdCompleted += (sender, e) =>
            {
                Debug.Log("ZAdInterRVInstanceAdmob, on ad completed");
                ImplAdCompleted();
            };

            RewardBasedVideoAd.Instance.OnAdClosed += (sender, e) =>
            {
                Debug.Log("ZAdInterRVInstanceAdmob, on ad closed");
                ImplAdClose();
            };

            // Opening is only logged; no base callback fires.
            RewardBasedVideoAd.Instance.OnAdOpening += (sender, e) =>
            {
                Debug.Log("ZAdInterRVInstanceAdmob, OnAdOpening");
                //not necessary to handle this event, ignore now
            };
        }

        public override bool IsReady()
        {
            return RewardBasedVideoAd.Instance.IsLoaded();
        }

        public override bool Cache()
        {
            Debug.Log(string.Format("ZAdInterRVInstanceAdmob, Cache ad {0}", GetAdUnitId()));
            // The request marks the simulator as a test device. Cache returns true as soon as the
            // load is requested; the result comes back through OnAdLoaded or OnAdFailedToLoad.
            AdRequest request = new AdRequest.Builder()
                                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                                    .Build();

            RewardBasedVideoAd.Instance.LoadAd(request, GetAdUnitId());

            return true;
        }

        protected override bool Show()
        {
            // Showing before the load completes logs an error and returns false without calling
            // the SDK.
            if (!IsReady())
            {
                Debug.LogErrorFormat("ZAdInterRVInstanceAdmob, Ad {0} is not ready", GetAdUnitId());
                return false;
            }

            RewardBasedVideoAd.Instance.Show();

            return true;
        }
    }
}
