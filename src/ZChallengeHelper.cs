/*
 * Schedule and map-layout helpers for the weekly challenge. The current time comes from
 * ZTimeUtils.GetNormalRefreshTime, and its weekday becomes a day offset to Friday. That offset
 * drives the challenge id, the seconds until opening and the seconds until closing three days
 * after that Friday. GetNodeList builds the map once from the weekly match-3 stage table and keeps
 * it in a static field, which GetCurrentNode indexes with the user's saved position.
 */
using System.Collections.Generic;
using System;

public static class ZChallengeHelper
{
    public const string BUNDLE_NAME = "Prefabs/challenge/challengemap";
    public const int EVENT_ROOM_ID = 101;
    const int MINUTE_SECONDS = 60;
    const int HOUR_SECONDS = 3600;
    const int DAY_SECONDS = 24 * 3600;
    static ZChallengeNode end = new ZChallengeNode() {type = ZChallengeNode.NodeType.END};
    
    static List<ZChallengeNode> _nodeList;

    /// <summary>
    /// Returns days from the given weekday to Friday: 4 on Monday down to 0 on Friday, then -1 and
    /// -2 on the weekend, so Saturday and Sunday point back to that Friday.
    /// </summary>
    public static int GetDayToOpen(DayOfWeek dayOfWeek)
    {
        if (dayOfWeek == DayOfWeek.Monday) return 4;
        if (dayOfWeek == DayOfWeek.Tuesday) return 3;
        if (dayOfWeek == DayOfWeek.Wednesday) return 2;
        if (dayOfWeek == DayOfWeek.Thursday) return 1;
        if (dayOfWeek == DayOfWeek.Friday) return 0;
        if(dayOfWeek == DayOfWeek.Saturday) return -1;
        if(dayOfWeek == DayOfWeek.Sunday) return -2;
        return 0;
    }

    public static int GetDayToOpen()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        var dayToOpen = GetDayToOpen(now.DayOfWeek);
        return dayToOpen;
    }

    public static int GetChallengeId()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        var dayToOpen = GetDayToOpen(now.DayOfWeek);
        var target = now.AddDays(dayToOpen);
        // Packs the target Friday's date as a yyyymmdd integer.
        var id = target.Year * 10000 + target.Month * 100 + target.Day;
        return id;
    }

    public static int GetOpenRemainTime()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        var dayToOpen = GetDayToOpen(now.DayOfWeek);
        // Example: on Wednesday at 10:00:00 this is 2*86400 - 36000 = 136800; from Friday through
        // Sunday it is zero or negative.
        return dayToOpen * DAY_SECONDS - now.Hour * HOUR_SECONDS - now.Minute * MINUTE_SECONDS - now.Second;
    }

    public static int GetCloseRemainTime()
    {
        var now = ZTimeUtils.GetNormalRefreshTime();
        // The three extra days put the close at the start of the Monday after the target Friday;
        // Friday at 00:00:00 gives 3*86400 = 259200.
        var dayToOpen = GetDayToOpen(now.DayOfWeek) + 3;
        return dayToOpen * DAY_SECONDS - now.Hour * HOUR_SECONDS - now.Minute * MINUTE_SECONDS - now.Second;
    }

    public static List<ZChallengeNode> GetNodeList()
    {
        if (_nodeList != null)
        {
            return _nodeList;
        }
        _nodeList = new List<ZChallengeNode>();

        var list = ZTableManager.Instance.GetM3StageWeekly().entries;
        var pos = 0;
        for (var i = 0; i < list.Count; ++i)
        {
            _nodeList.Add(new ZChallengeNode()
            {
                position = pos++,
                type = ZChallengeNode.NodeType.LEVEL,
                id = list[i].Id
            });
            // A gift box follows every fifth level, numbered 1, 2, and so on. With 10 stages,
            // positions 0-4 are levels, 5 is gift 1, 6-10 are levels and 11 is gift 2.
            if ((i + 1) % 5 == 0)
            {
                _nodeList.Add(new ZChallengeNode()
                {
                    position = pos++,
                    type = ZChallengeNode.NodeType.GIFT_BOX,
                    id = (i + 1) / 5
                });
            }
        }

        return _nodeList;
    }

    public static ZChallengeNode GetCurrentNode()
    {
        var currPos = Singleton<FennoDorRuntime>.Instance.userData.challengeData.position;
        var nodeList = GetNodeList();
        if (currPos < nodeList.Count)
        {
            return nodeList[currPos];
        }

        // Positions past the end of the list all share the single static END node.
        return end;
    }

    public static bool IsResourceReady()
    {
        var st = SingletonNew<ZResourceManagerEx>.Instance.CheckAssetState(BUNDLE_NAME);
        return st == ZResourceStatus.BundleUnuse ||
            st == ZResourceStatus.BundleReady || st == ZResourceStatus.None;
    }
}
