/*
 * Caps ad requests per partner over a sliding one-hour window. Each registered partner gets a
 * CacheLimit holding its hourly limit and the timestamps of accepted requests, oldest first, and
 * stale timestamps are pruned whenever availability or the count is read. Callers check
 * IsNewCacheAvailable and record each request with RecordAdRequest. Partners never registered are
 * unlimited, and their requests are not logged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ElsaDex.Ad {
    public class ZAdCacheLimitation
    {
        private static int SEC_IN_HOUR = 3600;

        private struct CacheLimit {
            private int          mRequestLimitPerHour;
            /// <summary>
            /// Timestamps are kept in append order, and pruning relies on the oldest being at index
            /// 0.
            /// </summary>
            private List<DateTime>   mRequestLog;
            
            public CacheLimit(int limitPerHour) {
                if (limitPerHour < 0) {
                        throw new ArgumentOutOfRangeException(string.Format("inter chache limitation do not accept an <0 value: check: {0}", limitPerHour));
                }
                mRequestLog             = new List<DateTime>();
                mRequestLimitPerHour    = limitPerHour;
            }

            private void CheckRequestLog() {
                while (mRequestLog.Count > 0) {
                    // Only entries more than a full hour old are dropped. With a limit of 2 and
                    // requests at 10:00 and 10:30, a check at 10:45 fails, while one at 11:00:01
                    // prunes 10:00 and succeeds.
                    if ((DateTime.Now - mRequestLog[0]).TotalSeconds > SEC_IN_HOUR) {
                        mRequestLog.RemoveAt(0);
                    } else {
                        break;
                    }
                }
            }

            public bool IsNewCacheAvailable() {
                CheckRequestLog();
                // A limit of 0 makes this return false on every call.
                if (mRequestLog.Count >= mRequestLimitPerHour) {
                    return false;
                }
                return true;
            }

            public bool AddNewAdRequest() {
                if (!IsNewCacheAvailable()) {
                    return false;
                } else {
                    mRequestLog.Add(DateTime.Now);
                    return true;
                }
            }

            public int RequestLimitPerHour {
                get {
                    return mRequestLimitPerHour;
                }
            }

            public int CurrentRequestCount {
                get {
                    CheckRequestLog();
                    return mRequestLog.Count;
                }
            }

            public string Dump() {
                // CurrentRequestCount is evaluated first and prunes the log, so the time shown
                // belongs to the oldest request still inside the hour.
                return string.Format("{0} / {1}, {2}",
                                        CurrentRequestCount,
                                        RequestLimitPerHour,
                                        mRequestLog.Count <= 0 ? "--:--:--" : mRequestLog[0].ToString("HH:mm:ss"));
            }

        }

        /// <summary>
        /// CacheLimit is a struct, so the indexer returns a copy; updates still persist because
        /// every copy shares the same request-log List.
        /// </summary>
        Dictionary<string, CacheLimit> mAdCacheLimits = new Dictionary<string, CacheLimit>();

        public ZAdCacheLimitation() {
        }

        public bool RecordAdRequest(string partner) {
            if (!mAdCacheLimits.ContainsKey(partner)) {
                return false;
            }
            return mAdCacheLimits[partner].AddNewAdRequest();
        }

        public bool RegisterAdCacheLimit(ZAdUnitItem adUnitItem) {
            // A negative CacheLimitation, such as the default -1, means no limit and is skipped
            // without logging.
            if (adUnitItem.CacheLimitation < 0) {
                return false;
            }
            return RegisterAdCacheLimit(adUnitItem.Partner, adUnitItem.CacheLimitation);
        }

        public bool RegisterAdCacheLimit(string partner, int limitPerHour) {
            if (limitPerHour < 0) {
                Debug.LogErrorFormat("ZAdInterCacheLimit, register {0} with limitation: {1}", partner, limitPerHour);
                return false;
            }
            // A partner's first registered limit wins, and any later registration is rejected.
            if (mAdCacheLimits.ContainsKey(partner)) {
                Debug.LogErrorFormat("ZAdInterCacheLimit, register duplicate for partner: {0}, already exist", partner);
                return false;
            }
            mAdCacheLimits[partner] = new CacheLimit(limitPerHour);
            Debug.LogFormat("ZAdInterCacheLimit, register ad cache limit for partner {0} at limit: {1}", partner, limitPerHour);
            return true;
        }

        public bool IsNewCacheAvailable(string partner) {
            if (!mAdCacheLimits.ContainsKey(partner)) {
                return true;
            }
            return mAdCacheLimits[partner].IsNewCacheAvailable();
        }

        public string Dump() {
            System.Text.StringBuilder builder = new StringBuilder();
            foreach (var limits in mAdCacheLimits) {
                builder.AppendLine(string.Format("{0} : {1}", limits.Key, limits.Value.Dump()));
            }
            return builder.ToString();
        }
    }
}
