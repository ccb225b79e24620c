/*
 * Drives Unity Ads rewarded video by polling, since no load callback is used here. Cache
 * initializes the SDK with the game ID from ZAd's config and test mode on, then checks the
 * placement once a second until it is ready or the tries run out. Show passes HandleShowResult as
 * the result callback, which turns the SDK's outcome into completed and close events.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace ElsaDex.Ad
{
    public class ZAdInterRVInstanceUnity : ZAdInterRVInstance
    {
        public ZAdInterRVInstanceUnity(ZAdInterAdUnit pAdUnit) : base(pAdUnit)
        {
        }

        public override bool IsReady()
        {
            if (Advertisement.IsReady(GetAdUnitId()))
            {
                return true;
            }

            // The placement state is logged only when the ad is not ready, to show why.
            PlacementState state = Advertisement.GetPlacementState(GetAdUnitId());
            Debug.Log("Unity Advertisement is not ready, Current State:" + state.ToString());
            return false;
        }

        public override bool Cache()
        {
            if (!Advertisement.isSupported)
            {
                Debug.LogError("Unsupported Platform for Unity Ads");
                return false;
            }

            string unityID = Singleton<ZAd>.Instance.AdInitConfig.UnityGameID;
            // The second argument turns Unity Ads test mode on.
            Advertisement.Initialize(unityID, true);
            Debug.Log(string.Format("ZAdInterRVInstanceUnity, Init reward ad channel -unity with: unity game id: {0} {1}", unityID, GetAdUnitId()));

            // A tick returning true ends the poll. The counter starts at zero and rises after each
            // not-ready check, so failure comes on the 61st miss, about 61 seconds after Cache.
            mCheckCount = 0;
            Singleton<ZTimerManager>.Instance.ScheduleTimedCallback(1, () =>
            {
                if (Advertisement.IsReady(GetAdUnitId()))
                {
                    ImplAdLoadSucceed();
                    return true;
                }

                ++mCheckCount;
                if (mCheckCount > 60)
                {
                    ImplAdLoadFailed("RV Unity, after 60 seconds, ad is still not ready, we think it is time out");
                    return true;
                }

                return false;
            });

            return true;
        }

        protected override bool Show()
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show(GetAdUnitId(), options);
            return true;
        }

        void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                // Only a finished view reports completion, before the close; skipped and failed
                // views report the close alone.
                case ShowResult.Finished:
                    Debug.Log("Video completed - Offer a reward to the player");
                    ImplAdCompleted();
                    ImplAdClose();
                    break;

                case ShowResult.Skipped:
                    Debug.LogWarning("Video was skipped - Do NOT reward the player");
                    ImplAdClose();
                    break;

                case ShowResult.Failed:
                    Debug.LogError("Video failed to show");
                    ImplAdClose();
                    break;
            }
        }

        private int mCheckCount;

    }
}
