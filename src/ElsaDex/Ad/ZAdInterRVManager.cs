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
        /// Pause is forwarded only to m_rvInstMgr, a field this class declares separately from the
        /// base managers.
        /// </summary>
        public void OnApplicationPause(bool paused)
        {
            if (m_rvInstMgr != null)
            {
                m_rvInstMgr.OnApplicationPause(paused);
            }
        }

        private ZAdInterAdUnitManager m_rvUnitMgr;
        private ZAdInterInstanceManager m_rvInstMgr;
    }
}
