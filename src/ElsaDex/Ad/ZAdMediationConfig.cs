/*
 * Keeps a per-ad-type table of eCPM floors keyed by partner and ad unit, filled from a mediation
 * server. Init resets the table, replays the last good server response saved in PlayerPrefs, then
 * sends app and device details to the server. A reply that parses is applied, saved as the new
 * cached copy and announced with a ZAdMediationConfigUpdated event. New replies merge into the
 * table, overwriting matching keys and keeping the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElsaDex.Ad.GameEvents;

namespace ElsaDex.Ad
{
    public class ZAdMediationConfig : ZComponentBase
    {
        /// <summary>
        /// The outer key is the ad type, the inner key is "partner:unit" from MakeKey, and the
        /// value is the eCPM floor.
        /// </summary>
        Dictionary<ZADTYPE, Dictionary<string, float>> m_ecpmMap = new Dictionary<ZADTYPE, Dictionary<string, float>>();
        private class ZAdUnit {
            public string adPartner;
            public string adUnitId;
            public float adECPM;
        }
        public static readonly string KEY_CONTENT = "content";
        public static readonly string KEY_FLOORS = "floors";
        public static readonly string KEY_FULLSCREEN = "fullscreen";
        public static readonly string KEY_BANNER = "banner";
        public static readonly string KEY_VIDEOINTERSTITIAL = "rewarded_video";
        public static readonly string KEY_ECPM = "ecpm";
        public static readonly string KEY_PARNTER = "partner";
        public static readonly string KEY_UNIT = "unit";

        public ZAdMediationConfig()
        {
        }

        public bool Init(string mediationServerUrl)
        {
            m_ecpmMap.Clear();
            // Every ZADTYPE gets an inner map here, so QueryEcpm, which indexes by type directly,
            // needs Init to have run first.
            foreach (ZADTYPE type in Enum.GetValues(typeof(ZADTYPE)))
            {
                m_ecpmMap[type] = new Dictionary<string, float>();
            }

            string cachedResult = PlayerPrefs.GetString(ZAdConstant.AD_CONFIG_MEDIATION_ECPM_MAP_KEY);
            // Replaying the cached copy makes floors available at once, before the server replies.
            if (cachedResult.Length > 0) {
                UpdateMapByConfig(cachedResult);
            }
            string genString = _genFetchAdConfigInput();

            Singleton<ZHttpManager>.Instance.MakeHTTPRequest(mediationServerUrl, genString, (bool ret, string response) => {
                Debug.Log(string.Format("Mediation server resp: {0} {1} ", ret, response));
                if (ret == true)
                {
                    if (UpdateMapByConfig(response))
                    {
                        // Only replies that applied are saved, so a later Init replays the last
                        // one that parsed.
                        PlayerPrefs.SetString(ZAdConstant.AD_CONFIG_MEDIATION_ECPM_MAP_KEY, response);
                        GetEventComp().Send(ZAdMediationConfigUpdated.Create(this));
                    }
                    else
                    {
                        Debug.LogError(string.Format("Failed to get mediation server config, with error: {0}", response));
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Failed to get mediation server config, with error: {0}", response));
                }
            }, 60);
            return true;
        }

        List<ZAdUnit> RetriveFloorEntries(JSONObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            // A missing section comes in as null and the caller skips it; a section that is
            // present but not an array is rejected.
            if (obj.type != JSONObject.Type.ARRAY)
            {
                throw new UnityException("Invalid Input data error");
            }

            List<ZAdUnit> adList = new List<ZAdUnit>();
            for (int i = 0; i < obj.Count; i ++)
            {
                ZAdUnit adUnit = new ZAdUnit();

                // Each element must be an object with ecpm, partner and unit; the && chain stops
                // at the first field GetField cannot read.
                if (!(obj[i].type == JSONObject.Type.OBJECT &&
                    obj[i].GetField(ref adUnit.adECPM, KEY_ECPM) &&
                    obj[i].GetField(ref adUnit.adPartner, KEY_PARNTER) &&
                    obj[i].GetField(ref adUnit.adUnitId, KEY_UNIT)))
                {
                    throw new UnityException("Invalid AdRemoteConfig Json");
                }
                adList.Add(adUnit);
            }
            
            return adList;
        }

        private bool UpdateMapByConfig(string jsonConfig)
        {
            JSONObject resp = JSONObject.Create(jsonConfig);

                
            JSONObject content = resp.GetField(KEY_CONTENT);
            if (content == null)
            {
                return false;
            }
            JSONObject floors = content.GetField(KEY_FLOORS);
            if (floors == null)
            {
                return false;
            }

            // All three sections are parsed before any insert, so an invalid entry in any of them
            // throws and leaves the table untouched.
            List<ZAdUnit> fullscreenList = RetriveFloorEntries(floors.GetField(KEY_FULLSCREEN));
            List<ZAdUnit> bannerList = RetriveFloorEntries(floors.GetField(KEY_BANNER));
            List<ZAdUnit> videointerstitialList = RetriveFloorEntries(floors.GetField(KEY_VIDEOINTERSTITIAL));

            // The fullscreen section feeds INTERSTITIAL, banner feeds BANNER and rewarded_video
            // feeds REWARD_VIDEO.
            if (fullscreenList != null)
            {
                foreach(var item in fullscreenList)
                {
                    InsertConfigToMap(ZADTYPE.INTERSTITIAL, item);
                }
            }

            if (bannerList != null)
            {
                foreach (var item in bannerList)
                {
                    InsertConfigToMap(ZADTYPE.BANNER, item);
                }
            }

            if (videointerstitialList != null)
            {
                foreach (var item in videointerstitialList)
                {
                    InsertConfigToMap(ZADTYPE.REWARD_VIDEO, item);
                }
            }
            return true;
        }

        private void InsertConfigToMap(ZADTYPE type, ZAdUnit entry)
        {
            string key = MakeKey(entry.adPartner, entry.adUnitId);
            // A repeated partner and unit overwrites the earlier eCPM, so the last entry for a key
            // wins, across replies too.
            if (m_ecpmMap[type].ContainsKey(key))
            {
                m_ecpmMap[type][key] = entry.adECPM;
            }
            else
            {
                m_ecpmMap[type].Add(key, entry.adECPM);
            }
        }

        private string _genFetchAdConfigInput()
        {
            // Builds the request body: a content object with app id and country code under data,
            // plus lowercase deploy platform, Unity version and app version, next to a debug flag.
            JSONObject resultObj = new JSONObject();
            resultObj.SetField("debug", true);

            JSONObject contentObj = new JSONObject();

            JSONObject dataObj = new JSONObject();
            dataObj.SetField("appId", Application.identifier);
            dataObj.SetField("countryCode", ZPlatformUtils.Instance.GetCountryCode());

            contentObj.SetField("data", dataObj);
            contentObj.SetField("deployPlatform", ZPlatformUtils.Instance.GetPlatform().ToLower());
            contentObj.SetField("unityVersion", Application.unityVersion);
            contentObj.SetField("version", Application.version);

            resultObj.SetField("content", contentObj);
            resultObj.SetField("debug", true);
            return resultObj.ToString();
        }


        string MakeKey(string partner, string adUnitId)
        {
            // Partner p and unit u1 give the key "p:u1".
            return partner + ":" + adUnitId;
        }

        public float QueryEcpm(ZADTYPE type, string partner, string adUnitId)
        {
            // A missing key returns 0, which cannot be told apart from a stored floor of 0;
            // HasEcpm makes that distinction.
            if (!m_ecpmMap[type].ContainsKey(MakeKey(partner, adUnitId)))
            {
                return 0;
            } else
            {
                return m_ecpmMap[type][MakeKey(partner, adUnitId)];
            }
        }

        public bool HasEcpm(ZADTYPE type, string partner, string adUnitId)
        {
            // This also checks the outer map, so unlike QueryEcpm it returns false instead of
            // throwing before Init.
            return (m_ecpmMap.ContainsKey(type) && m_ecpmMap[type].ContainsKey(MakeKey(partner, adUnitId)));
        }
    }
}
