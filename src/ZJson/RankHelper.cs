/*
 * Turns server rank replies into data objects and holds helpers for rank scores, reward lookups
 * and rank ids. RankData.ReadJson reads the board id, the player's own rank and the "lists" array,
 * and hands each element to RankItemData.ReadJson. Numbers arrive as strings and are parsed to
 * long. ZRankHelper packs a challenge stage and a step count into one sortable long and unpacks it
 * again. It also keeps the largest shown rank region from the rankings table in a static field and
 * picks the reward columns for each rank type from a rankings entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZJson;
using GameEvents;

// 用来组织服务器返回数据的类
namespace ZJson
{
    /// <summary>
    /// 服务器返回的某个rank数据
    /// </summary>
    [Serializable]
    public class RankItemData
    {
        public string uid;
        public long score;
        public long rank;

        public RankItemData()
        {

        }
        public void ReadJson(JSONObject json)
        {
            // Score and rank are read as text with a "0" default; Int64.TryParse leaves 0 in the
            // field when the text is not a valid number.
            json.GetField(out uid, "uid", string.Empty);
            string scoreStr = string.Empty;
            json.GetField(out scoreStr, "score", "0");
            Int64.TryParse(scoreStr, out score);
            string rankStr = string.Empty;
            json.GetField(out rankStr, "rank", "0");
            Int64.TryParse(rankStr, out rank);
        }

    }

    [Serializable]
    public class RankData
    {
        public string rankId;
        public long selfRank;
        public List<RankItemData> rankList;
        public RankData()
        {

        }
        public void ReadJson(JSONObject json)
        {
            // self_rank is read as text like the item fields and falls back to 0.
            json.GetField(out rankId, "rank_id", string.Empty);
            string selfRankStr = string.Empty;
            json.GetField(out selfRankStr, "self_rank", "0");
            Int64.TryParse(selfRankStr, out selfRank);
            var listJosn = json.GetField("lists");
            // When "lists" is absent, rankList is left as it was, which is null on a fresh object,
            // so callers must check it.
            if(listJosn != null)
            {
                rankList = new List<RankItemData>();
                foreach (var curJson in listJosn.list)
                {
                    RankItemData cur = new RankItemData();
                    cur.ReadJson(curJson);
                    rankList.Add(cur);
                }
            }
        }
    }
}
public static class ZRankHelper
{
    private const string RANK_ID_BEAUTY = "luxury";
    private const string RANK_ID_LEVEL = "level";
    private const string RANK_ID_CHALLENGE = "ch_stage";

    /// <summary>
    /// Public static cache for GetMaxRankRegion; 0 or below means not yet computed, so setting it
    /// to 0 forces a rescan.
    /// </summary>
    public static int maxRankRegion = 0;

    /// <summary>
    /// Puts the stage in the hundred-thousands and 50000 minus the used steps below it. A higher
    /// stage therefore always outranks a lower one, and within a stage fewer steps rank higher.
    /// Example: stage 3 with 120 steps gives 300000 + 49880 = 349880. Stage 20 is clamped to 15, so
    /// the largest value is 1550000.
    /// </summary>
    public static long GetChallengeRankScore(int stage, int usedStep)
    {
        stage = Mathf.Clamp(stage, 0, 15);
        usedStep = Mathf.Min(50000, usedStep);
        // 排序:第几关 > 剩了几步
        return stage * 100000 + (50000 - usedStep);
    }
    /// <summary>
    /// Reverses GetChallengeRankScore and returns {stage, used steps}, not steps left. Example:
    /// 349880 / 100000 = 3, then 50000 - (349880 - 300000) = 120, giving {3, 120}.
    /// </summary>
    public static int[] ParseChallengeRankScore(long score)
    {
        int stage = (int)(score / 100000);
        int step = (int)(50000 - (score - stage * 100000));
        return new int[] { stage, step };
    }

    /// <summary>
    /// Scans once for the highest RightRankRegion among entries whose RankShow is above zero and
    /// keeps it in maxRankRegion. If no entry qualifies, the result is 0 and the scan repeats on
    /// the next call.
    /// </summary>
    public static int GetMaxRankRegion()
    {
        if (maxRankRegion <= 0)
        {
            var rankRegions = ZTableManager.Instance.GetRankings().entries;
            int tmp = 0;
            foreach (var curRegion in rankRegions)
            {
                if (curRegion.RankShow > 0 && curRegion.RightRankRegion > tmp)
                {
                    tmp = curRegion.RightRankRegion;
                }
            }
            maxRankRegion = tmp;
        }
        return maxRankRegion;
    }

    /// <summary>
    /// Returns 0 for a type that matches none of the branches.
    /// </summary>
    public static int GetRewardCountByRankType(RankType type, ZTableRankings.Entry entry)
    {
        int res = 0;
        if (type == RankType.Beauty)
        {
            res = entry._LuxuryItemCount;
        }
        else if (type == RankType.Level)
        {
            res = entry._LevelItemCount;
        }
        else if (type == RankType.Challenge)
        {
            res = entry._ChStageItemCount;
        }
        return res;
    }
    /// <summary>
    /// idx is passed unchanged to the entry's getter for the chosen type; an unmatched type returns
    /// 0.
    /// </summary>
    public static int GetRewardItemByRankType(RankType type, ZTableRankings.Entry entry, int idx)
    {
        int res = 0;
        if (type == RankType.Beauty)
        {
            res = entry.GetLuxuryItemByIndex(idx);
        }
        else if (type == RankType.Level)
        {
            res = entry.GetLevelItemByIndex(idx);
        }
        else if (type == RankType.Challenge)
        {
            res = entry.GetChStageItemByIndex(idx);
        }
        return res;
    }

    // 服务器返回的rank数据里面的数字都是以字符串形式出现的, 比如luxury-1，level, ch_stag
    public static int JsonParseInt(JSONObject json, string key)
    {
        // Returns -1 when the key is missing or holds neither a string nor a number. A string
        // value goes through int.Parse, and a number is read directly.
        int res = -1;
        var tmpJson = json.GetField(key);
        if(tmpJson != null)
        {
            if(tmpJson.IsString)
            {
                string tmpStr = string.Empty;
                json.GetField(ref tmpStr, key, null);
                res = int.Parse(tmpStr);
            }
            else if(tmpJson.IsNumber)
            {
                json.GetField(ref res, key, null);
            }
        }
        return res;
    }

    /// <summary>
    /// Only Beauty and Level are tested; every other value returns the challenge id.
    /// </summary>
    public static string GetRankIdByType(RankType type)
    {
        if(type == RankType.Beauty)
        {
            return RANK_ID_BEAUTY;
        }
        else if(type == RankType.Level)
        {
            return RANK_ID_LEVEL;
        }
        else
        {
            return RANK_ID_CHALLENGE;
        }
    }
}
