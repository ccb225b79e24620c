using UnityEngine;

namespace ElsaDex.Ad
{
    /// <summary>
    /// Reward video version of the manager; only the ad type and the log tag differ from the base
    /// class.
    /// </summary>
    public class ZAdInterRVManager : ZAdInterManager
    {
        public ZAdInterRVManager()
        {
            this.mClassTag = "ZAdInterRVManager";
            mAdType = ZADTYPE.REWARD_VIDEO;
        }

        /// <summary>
        /// Pause is forwarded to the instance manager that Init created in the base class.
        /// </summary>
        public void OnApplicationPause(bool paused)
        {
            if (InterInstanceManager != null)
            {
                InterInstanceManager.OnApplicationPause(paused);
            }
        }

        private ZAdInterAdUnitManager m_rvUnitMgr;
        private ZAdInterInstanceManager m_rvInstMgr;
    }
}
