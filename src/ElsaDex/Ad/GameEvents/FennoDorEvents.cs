/*
 * Event types for interstitial and rewarded ad outcomes, sent through ZEventManager. Each one
 * inherits a pooled Create from FennoDorEventBase, and only the interstitial show event carries
 * data.
 */
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad.GameEvents
{
    public class ZAdInterShowEvent : FennoDorEventBase<ZAdInterShowEvent>
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Assigns IsSuccess on every call after fetching from the pool, so no earlier value
        /// remains.
        /// </summary>
        public static ZAdInterShowEvent Create(bool isSuccess)
        {
            ZAdInterShowEvent e = FennoDorEventBase<ZAdInterShowEvent>.Create();
            e.IsSuccess = isSuccess;
            return e;
        }
    }

    public class ZAdInterClosedEvent : FennoDorEventBase<ZAdInterClosedEvent>
    {

    }

    public class ZRewardAdClosed : FennoDorEventBase<ZRewardAdClosed>
    {

    }

    public class ZRewardAdFinishWithReward : FennoDorEventBase<ZRewardAdFinishWithReward>
    {

    }

    public class ZInterAdLoaded : FennoDorEventBase<ZInterAdLoaded>
    {

    }

    public class ZRewardAdLoaded : FennoDorEventBase<ZRewardAdLoaded>
    {

    }
}
