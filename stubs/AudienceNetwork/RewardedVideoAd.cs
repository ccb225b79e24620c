// Stand-in for the Facebook Audience Network Unity SDK's RewardedVideoAd (AudienceNetwork), written for this project; not Facebook's code.
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>
    /// Loads at once when asked; a shown ad logs its impression, completes and closes at once. The
    /// callbacks run on the caller's thread (the game's adapter hands them to the main thread).
    /// </summary>
    public class RewardedVideoAd
    {
        private bool _loaded;

        public RewardedVideoAd(string placementId)
        {
        }

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad { get; set; }
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete { get; set; }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            _loaded = true;
            if (RewardedVideoAdDidLoad != null) RewardedVideoAdDidLoad();
        }

        public bool IsValid()
        {
            return _loaded;
        }

        public bool Show()
        {
            if (!_loaded) return false;
            _loaded = false;
            if (RewardedVideoAdWillLogImpression != null) RewardedVideoAdWillLogImpression();
            if (RewardedVideoAdComplete != null) RewardedVideoAdComplete();
            if (RewardedVideoAdDidClose != null) RewardedVideoAdDidClose();
            return true;
        }

        public void Dispose()
        {
            _loaded = false;
        }
    }
}
