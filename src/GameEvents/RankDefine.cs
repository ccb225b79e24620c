/*
 * Defines the rank categories, the plain data holders the ranking UI reads, and two events that
 * each carry a callback supplied by the caller. UIRankData groups one board's id, the player's own
 * rank and its rows, and each UIRankItemData is one row. ShowRank carries a RankType and a
 * callback taking success, the type and the data. IsThereStoryRunning carries a callback that
 * takes a string.
 */
using GameEvents;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each value maps to a server rank id in ZRankHelper.GetRankIdByType; any value that is not Beauty
/// or Level falls to the challenge id there.
/// </summary>
public enum RankType
{
    Beauty,
    Level,
    Challenge
}
/// <summary>
/// 界面上显示的rank数据
/// </summary>
public class UIRankData
{
    public string rankId;
    public long selfRank;
    public List<UIRankItemData> rankList;

    /// <summary>
    /// Keeps the list reference as given, so later changes to that list show through this object.
    /// </summary>
    public UIRankData(string _rankId, long _selfRank, List<UIRankItemData> _rankList)
    {
        rankId = _rankId;
        selfRank = _selfRank;
        rankList = _rankList;
    }
}

public class UIRankItemData
{
    public string uid;
    public long score;
    public long rank;
    public string userName;
    public string fbName;
    public string avatarUrl;
    public int stepLeft = -1; // 过关步数, -1表示还没过

    /// <summary>
    /// Every field after _rank is optional; the strings default to empty and _stepLeft to -1.
    /// </summary>
    public UIRankItemData(string _uid, long _score, long _rank, string _userName = "", string _fbName = "", string _avatarUrl = "", int _stepLeft = -1)
    {
        uid = _uid;
        score = _score;
        rank = _rank;

        userName = _userName;
        fbName = _fbName;
        avatarUrl = _avatarUrl;

        stepLeft = _stepLeft;
    }
}
namespace GameEvents
{
    public class IsThereStoryRunning : FennoDorEventBase<IsThereStoryRunning>
    {
        public System.Action<string> callback;

        /// <summary>
        /// Takes an instance from the base class's Create() and then attaches the callback; whoever
        /// handles the event decides when the callback is invoked.
        /// </summary>
        public static IsThereStoryRunning Create(Action<string> callback)
        {
            IsThereStoryRunning evt = Create();
            evt.callback = callback;
            return evt;
        }
    }

    public class ShowRank : FennoDorEventBase<ShowRank>
    {
        public RankType type;
        // success, type, data
        public System.Action<bool, RankType, UIRankData> callback;
        /// <summary>
        /// Sets type and callback on the instance from the base Create(), the same way
        /// IsThereStoryRunning.Create does.
        /// </summary>
        public static ShowRank Create(RankType type, System.Action<bool, RankType, UIRankData> callback)
        {
            ShowRank evt = Create();
            evt.type = type;
            evt.callback = callback;
            return evt;
        }
    }
}
