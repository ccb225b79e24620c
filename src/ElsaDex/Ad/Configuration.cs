using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

namespace ElsaDex.Ad {
    public class Configuration {
        public class Entry {
            public int                      GroupId = -1;
            public ZADTYPE                  AdType;
            public string                   Platform;
            public string                   Partner;
            public string                   AdUnit;
            public bool                     IsInitFloor;
            public bool                     IsBidding;
            public float                    Ecpm;
            public int                      CacheLimitation = -1;
            public int                      RetryCount;
            public bool                     IsTestAd;

            public Entry() {}
            public bool IsCurrentPlatform {
                get {
                    return Platform == "android";
                }
            }

            public string getCurrentPlatform() {
                string ret = null;
#if UNITY_IPHONE
                ret = "ios";
#elif UNITY_ANDROID
                ret = "android";
#else 
                Debug.LogError("Unrecognized platform");
#endif
                return ret;
            }

            public ZAdUnitItem ToAdUnitItem() {
                ZAdUnitItem ret     = new ZAdUnitItem();
                ret.AdType          = AdType;
                ret.AdUnit          = AdUnit;
                ret.Ecpm            = Ecpm;
                ret.IsBidding       = IsBidding;
                ret.IsInitFloor     = IsInitFloor;
                ret.Partner         = Partner;
                ret.RetryCount      = RetryCount;
                ret.CacheLimitation = CacheLimitation;
                return ret;
            }

            public Entry Load(JSONObject json) {
                string platform     = string.Empty;
                json.GetField(ref platform, "platform");
                Platform            = platform;
                string adType       = string.Empty;
                json.GetField(ref adType, "ad_type");
                AdType              = StringToAdType(adType);
                string unit         = string.Empty;
                json.GetField(ref unit, "unit");
                AdUnit              = unit;
                string partner      = string.Empty;
                json.GetField(ref partner, "partner");
                Partner             = partner;
                bool isInit         = false;
                json.GetField(ref isInit, "is_init_floor");
                IsInitFloor         = isInit;
                bool isBidding      = false;
                json.GetField(ref isBidding, "is_bidding");
                IsBidding           = isBidding;
                float ecpm           = 0.0f;
                json.GetField(ref ecpm, "reference_ecpm");
                Ecpm                = ecpm;
                int retryCount       = 0;
                json.GetField(ref retryCount, "retry_count");
                RetryCount          = retryCount;
                int cacheLimitation  = -1;
                json.GetField(ref cacheLimitation, "cache_limitation");
                CacheLimitation     = cacheLimitation;
                return this;
            }

            public static Entry FromJson(JSONObject json) {
                try {
                    Entry c = new Entry();
                    return c.Load(json);
                } catch (System.Exception e) {
                    Debug.LogError(e.Message);
                    return null;
                }
            }
        }

        public List<Entry> entries = new List<Entry>();

        public Configuration() {
        }

        public static ZADTYPE StringToAdType(string adType) {
            switch (adType) {
                case "banner":
                    return ZADTYPE.BANNER;
                case "interstitial":
                    return ZADTYPE.INTERSTITIAL;
                case "rewarded_video":
                    return ZADTYPE.REWARD_VIDEO;
                default:
                    throw new System.ArgumentOutOfRangeException("Unrecognized ad type from string:" + adType);
            }
        }

        public List<ZAdUnitItem> GetInterAdUnits() {
            return GetAdUnits(ZADTYPE.INTERSTITIAL);
        }

        public List<ZAdUnitItem> GetRVAdUnits() {
            return GetAdUnits(ZADTYPE.REWARD_VIDEO);
        }

        public List<ZAdUnitItem> GetBannerAdUnits() {
            return GetAdUnits(ZADTYPE.BANNER);
        }

        private List<ZAdUnitItem> GetAdUnits(ZADTYPE type) {
            List<ZAdUnitItem> ret = new List<ZAdUnitItem>();
            foreach (Entry entry in entries) {
                if (!entry.IsCurrentPlatform || entry.AdType != type) {
                    continue;
                }
                ret.Add(entry.ToAdUnitItem());
            }
            return ret;
        }

        private static void addAdmobTestAds(Configuration conf) {
        }

        private static void addAdmobTestInterstitialAds(Configuration conf) {
            Entry entry         = new Entry();
            entry.AdType        = ZADTYPE.INTERSTITIAL;
            entry.Platform      = entry.getCurrentPlatform();
            entry.Partner       = "admob";
            entry.AdUnit        = "ca-app-pub-3940256099942544/1033173712"; 
            entry.IsInitFloor   = true;
            entry.IsBidding     = false;
            entry.Ecpm          = 0.0f;
            entry.RetryCount    = 3;
            entry.IsTestAd      = true;
            conf.entries.Add(entry);
        }

        private static void addAdmobTestBannerAds(Configuration conf) {
            Entry entry         = new Entry();
            entry.AdType        = ZADTYPE.BANNER;
            entry.Platform      = entry.getCurrentPlatform();
            entry.Partner       = "admob";
            entry.AdUnit        = "ca-app-pub-3940256099942544/6300978111"; 
            entry.IsInitFloor   = true;
            entry.IsBidding     = false;
            entry.Ecpm          = 0.0f;
            entry.RetryCount    = 3;
            entry.IsTestAd      = true;
            conf.entries.Add(entry);
        }

        private static void addAdmobTestRvAds(Configuration conf) {
            Entry entry         = new Entry();
            entry.AdType        = ZADTYPE.REWARD_VIDEO;
            entry.Platform      = entry.getCurrentPlatform();
            entry.Partner       = "admob";
            entry.AdUnit        = "ca-app-pub-3940256099942544/5224354917";
            entry.IsInitFloor   = true;
            entry.IsBidding     = false;
            entry.Ecpm          = 0.0f;
            entry.RetryCount    = 3;
            entry.IsTestAd      = true;
            conf.entries.Add(entry);
        }

        public static Configuration FromJson(string json) {
            JSONObject rawList = new JSONObject(json);
            if (!rawList.IsArray) {
                return null;
            }
            Configuration conf = new Configuration();
            foreach (JSONObject rawItem in rawList.list) {
                Entry item = Entry.FromJson(rawItem);
                if (item == null || !item.IsCurrentPlatform) {
                    continue;
                }
                conf.entries.Add(item);
            }
            return conf;
        }

        public static Configuration ApplyFilter(Configuration conf) {
            return conf;
        }
    }

}  // namespace ElsaDex.Ad
