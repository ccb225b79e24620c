/*
 * Rewarded-video ad unit whose completion handler sends a ZRewardAdFinishWithReward event through
 * ZEventManager, without calling the base handler.
 */
using UnityEngine;
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
    class ZAdInterRVAdUnit : ZAdInterAdUnit
    {
        public ZAdInterRVAdUnit(IInstanceContainer instanceContainer) : base(instanceContainer)
        {

        } 
        public override void onAdCompleted()
        {
            Singleton<ZEventManager>.Instance.Send(FennoDorEventBase<ZRewardAdFinishWithReward>.Create());
        }
    } 
}
