/*
 * Keeps loaded interstitial instances in a ZInstanceEcpmQueue and hands them out for display. Init
 * schedules a timer callback that evicts instances reporting IsTimeout and calls Timeout on them.
 * Release stops that timer and empties the queue, so it relies on Init having run.
 * RegisterAdInstance adds instances, and ShowAd removes one and reports the result through
 * ZEventManager and ZAdTracker. GetEcpmSequenceOfPrice lets bidding units rank a price against the
 * queue.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
    public class ZAdInterInstanceManager : IInstanceContainer
    {
        /// <summary>
        /// Makes Init a no-op after the first call. Release clears it so that Init can schedule a
        /// new checker.
        /// </summary>
        private bool isInited = false;

        private ZInstanceEcpmQueue<ZAdInterInstance> m_adInstQueue = new ZInstanceEcpmQueue<ZAdInterInstance>();
        private System.Random m_random = new System.Random();
        private LoopedCallback m_cacheOverdueChecker;

        public ZAdInterInstanceManager()
        {
        }

        public bool Init()
        {
            if(isInited)
            {
                return true;
            }
            // Expired instances are collected into a separate list first and removed afterwards,
            // so the queue is not changed while ForEach walks it.
            m_cacheOverdueChecker = Singleton<ZTimerManager>.Instance.ScheduleTimedCallback(10, () =>
             {
                 List<ZAdInterInstance> overTimeCachedAds = new List<ZAdInterInstance>();

                 this.m_adInstQueue.ForEach(inst =>
                 {
                     if (inst.IsTimeout())
                     {
                         overTimeCachedAds.Add(inst);
                     }
                 });

                 if (overTimeCachedAds.Count > 0)
                 {
                     Debug.Log(string.Format("{0} ads are overdue, so need to be removed from cache and reload", overTimeCachedAds.Count));

                     foreach (ZAdInterInstance adInst in overTimeCachedAds)
                     {
                         this.m_adInstQueue.remove(adInst);
                         adInst.Timeout();
                     }
                 }
                 return false;
             });
            isInited = true;
            return true;
        }

        public virtual void Release()
        {
            m_cacheOverdueChecker.Stop();
            m_adInstQueue.clear();
            isInited = false;
        }

        /// <summary>
        /// Rejects an instance already in the queue, since a duplicate entry could be picked twice.
        /// </summary>
        public bool RegisterAdInstance(ZAdInterInstance pAdInst)
        {
            if (m_adInstQueue.isExist(pAdInst))
            {
                Debug.LogError("ZAdInterInstanceManager::RegisterAdInstance, should not register duplicate ad instance to queue");
                return false;
            }
            Debug.LogFormat("ZAdInterInstanceManager::RegisterAdInstance, register ad instance: {0} (ecpm: {1})", pAdInst.GetAdUnitId(), pAdInst.GetEcpm());
            m_adInstQueue.push(pAdInst);
            Debug.LogFormat("ZAdInterInstanceManager::RegisterAdInstance, current ad stack is:\n {0}", Dump());
            return true;
        }

        public ZAdInterInstance ShowAd(ZADTYPE adType, string adSlot, Dictionary<string, string> biInfo)
        {
            ZAdInterInstance instanceToShow = null;
            // Next(100) returns 0 to 99, so about 1 call in 100 takes a random instance and the
            // rest take the top one.
            if (m_random.Next(100) == 0)
            {
                instanceToShow = PickRandomInstance();
            }
            else
            {
                instanceToShow = PickTopEcpmInstance();
            }

            if (instanceToShow == null)
            {
                Debug.LogWarning("ZAdInterManager::ShowAd, Failed to pick ad instance");
                return null;
            }

            // The picked instance has already left the queue, whether or not ShowAt succeeds.
            bool bSuccess = instanceToShow.ShowAt(adSlot);
            Singleton<ZEventManager>.Instance.Send(ZAdInterShowEvent.Create(bSuccess));

            // The event name is the lower-cased ZADTYPE name. biInfo entries go in first, so
            // matched, slot, result and the ad unit keys override any entries of the same name.
            ZAdTracker tracker = new ZAdTracker(adType.ToString().ToLower());
            if (biInfo != null && biInfo.Count > 0) {
                foreach (var kv in biInfo) {
                    tracker.SetParam(kv.Key, kv.Value);
                }
            }
            tracker.SetParam("matched", true)
                .SetParam("slot", adSlot)
                .SetParam("result", bSuccess)
                .ApplyAdUnitParam(instanceToShow.GetInterAdUnit())
                .Send();
            return instanceToShow;
        }

        public void UpdateQueueSequence()
        {
            m_adInstQueue.remake();
            Debug.LogFormat("After remake queue, stack state is:\n {0}", Dump());
        }

        /// <summary>
        /// Removes what it returns, so each picked instance leaves the queue. Returns null when the
        /// queue is empty.
        /// </summary>
        public ZAdInterInstance PickTopEcpmInstance()
        {
            if (m_adInstQueue.empty())
            {
                return null;
            }
            ZAdInterInstance adInst = m_adInstQueue.top();
            m_adInstQueue.pop();
            return adInst;
        }

        public ZAdInterInstance PickRandomInstance()
        {
            if (m_adInstQueue.empty())
            {
                return null;
            }
            int index = m_random.Next(m_adInstQueue.size());
            ZAdInterInstance adInst = null;
            if (!m_adInstQueue.removeAt(index, ref adInst))
            {
                Debug.LogErrorFormat("ZAdInterInstanceManager::PickRandomInstance, Failed to remove instance at index {0} from adInstQueue", index);
                return null;
            }
            return adInst;
        }

        public bool IsReady()
        {
            return !m_adInstQueue.empty();
        }

        public ZAdInterInstance GetTopEcpmInstance()
        {
            if (IsReady())
            {
                return m_adInstQueue.top();
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the first queued instance whose eCPM is below price, or the count
        /// when there is none. Example: eCPMs 5, 3, 1 with price 4 give 1, and price 10 gives 0.
        /// Price 1 gives 3, because an equal eCPM does not count as lower. An empty queue gives 0.
        /// </summary>
        public int GetEcpmSequenceOfPrice(float price)
        {
            var arr = m_adInstQueue.ToArray();
            if (arr.Length == 0)
            {
                return 0;
            }
            for (int i = 0; i < arr.Length; ++i)
            {
                if (price > arr[i].GetEcpm())
                {
                    return i;
                }
            }
            return arr.Length;
        }

        /// <summary>
        /// Only instances still in the queue are notified. Instances already picked out are not.
        /// </summary>
        public void OnApplicationPause(bool paused)
        {
            m_adInstQueue.ForEach(obj => obj.OnApplicationPause(paused));
        }

        /// <summary>
        /// One line per queued instance with partner, ad unit ID, eCPM and remaining valid seconds,
        /// used in the register and remake logs.
        /// </summary>
        public string Dump()
        {
            StringBuilder sb = new StringBuilder();

            this.m_adInstQueue.ForEach(inst =>
            {
                sb.AppendFormat("[{0}]ID:{1} - Ecpm: {2} - ValidTime: {3}\n", inst.GetPartner(), inst.GetAdUnitId(), inst.GetEcpm(), inst.GetLeftValidSeconds());
            });

            return sb.ToString();
        }
    }
}
