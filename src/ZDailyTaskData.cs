/*
 * Holds the player's daily-task state: per-task progress, daily and weekly activity totals, and
 * which tasks and chests have been claimed. The serializer saves and loads the marked fields.
 * CheckTaskRefresh compares the last refresh timestamp with server UTC time around a 05:00 UTC
 * boundary. On a new day it calls RefreshDailyTask to reset the daily state, and on a new week the
 * weekly state as well. Claiming a finished task adds its activity to both totals, and a chest
 * becomes openable once the matching total reaches its requirement. Most changes call
 * NotifyDataChange on the runtime's user data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZDailyTaskData : IJsonUserData
{
    ZUserData _userData;
    ZUserDataSerializer<ZDailyTaskData> _serializer;

    [ZUserDataField]
    int _lastTimeRefreshDailyTask;
    [ZUserDataField]
    int _dailyActivity;
    [ZUserDataField]
    int _weeklyActivity;
    // it would be refreshed on every new server day
    [ZUserDataField]
    Dictionary<int, int> _progress = new Dictionary<int, int>();
    [ZUserDataField]
    List<int> _openedDailyChests = new List<int>();
    [ZUserDataField]
    List<int> _openedWeeklyChests = new List<int>();
    [ZUserDataField]
    List<int> _claimedDailyTasks = new List<int>();

    /// <summary>
    /// Hour of the day, in UTC, at which both the daily and the weekly periods begin. All the
    /// boundary arithmetic below uses it.
    /// </summary>
    public static int REFRESH_HOUR_UTC = 5;

    public ZDailyTaskData(ZUserData userData)
    {
        _userData = userData;

        _serializer = new ZUserDataSerializer<ZDailyTaskData>();
    }

    /// <summary>
    /// A null json leaves the current field values untouched.
    /// </summary>
    public void FromJson(JSONObject json)
    {
        if (json == null)
            return;

        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this);
    }


    /// <summary>
    /// Example: at 03:00 server UTC the result is today's 05:00 UTC; at 05:00 or later it is
    /// tomorrow's 05:00. The result is then converted to device local time.
    /// </summary>
    public DateTime NextLocalDailyRefreshDate()
    {
        var now = ZTimeUtils.GetServerUTCTime();
        var nextRefresh = default(DateTime);
        var todayRefresh = new DateTime(now.Year, now.Month, now.Day, ZDailyTaskData.REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);

        if (now.Hour >= ZDailyTaskData.REFRESH_HOUR_UTC)
        {
            nextRefresh = todayRefresh.AddDays(1d);
        }
        else
            nextRefresh = todayRefresh;

        return nextRefresh.ToLocalTime();
    }

    /// <summary>
    /// Only before 05:00 UTC on a Monday is today's boundary the next one. In every other case the
    /// index from GetDayFromMonday is subtracted from today's 05:00 and 7 days are added.
    /// </summary>
    public DateTime NextLocalWeeklyRefreshDate()
    {
        var now = ZTimeUtils.GetServerUTCTime();
        var nextRefresh = default(DateTime);

        if (now.Hour >= ZDailyTaskData.REFRESH_HOUR_UTC || now.DayOfWeek != DayOfWeek.Monday)
        {
            var index = ZTimeUtils.GetDayFromMonday(now.DayOfWeek);

            var todayRefresh = new DateTime(now.Year, now.Month, now.Day, ZDailyTaskData.REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);
            nextRefresh = todayRefresh.AddDays(-index + 7);
        }
        else
            nextRefresh = new DateTime(now.Year, now.Month, now.Day, ZDailyTaskData.REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);

        return nextRefresh.ToLocalTime();
    }

    // True: a refresh was performed
    // False: no refresh was needed
    public bool CheckTaskRefresh()
    {
        // A reset is due when the last refresh falls before the start of the current daily period.
        // The weekly check decides only how much of the state is reset.
        var serverUtcTime = ZTimeUtils.GetServerUTCTime();
        var lastRefreshTime = ZTimeUtils.TimeStampToUtcDateTime(_lastTimeRefreshDailyTask);

        bool isDailyJustNewly = false;

        // From 05:00 UTC onward the period began today at 05:00, so only a refresh today at or
        // after 05:00 counts as current.
        if (serverUtcTime.Hour >= ZDailyTaskData.REFRESH_HOUR_UTC)
        {
            isDailyJustNewly = (lastRefreshTime.Date == serverUtcTime.Date && lastRefreshTime.Hour >= ZDailyTaskData.REFRESH_HOUR_UTC);
        }
        else
        {
            // Before 05:00 the period began yesterday at 05:00. Example: at 02:00, a last refresh
            // yesterday at 23:00 or today at 01:00 counts as current, but one yesterday at 04:00
            // does not.
            isDailyJustNewly = (lastRefreshTime.Date == serverUtcTime.Date && lastRefreshTime.Hour < ZDailyTaskData.REFRESH_HOUR_UTC || 
                lastRefreshTime.Date == serverUtcTime.Date.AddDays(-1) && lastRefreshTime.Hour >= ZDailyTaskData.REFRESH_HOUR_UTC);
        }

        bool isWeeklyJustNewly = false;

        // If this week's Monday 05:00 boundary is at or before the last refresh, the week has
        // already been refreshed. Before 05:00 on a Monday, the previous Monday's boundary is used
        // instead.
        if (serverUtcTime.Hour >= ZDailyTaskData.REFRESH_HOUR_UTC || serverUtcTime.DayOfWeek != DayOfWeek.Monday)
        {
            var index = ZTimeUtils.GetDayFromMonday(serverUtcTime.DayOfWeek);

            var todayRefresh = new DateTime(serverUtcTime.Year, serverUtcTime.Month, serverUtcTime.Day, ZDailyTaskData.REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);
            var thisWeekRefresh = todayRefresh.AddDays(-index);
            isWeeklyJustNewly = (ZTimeUtils.UtcDateTimeToTimeStamp(thisWeekRefresh) <= _lastTimeRefreshDailyTask);
        }
        else
        {
            var todayRefresh = new DateTime(serverUtcTime.Year, serverUtcTime.Month, serverUtcTime.Day, ZDailyTaskData.REFRESH_HOUR_UTC, 0, 0, DateTimeKind.Utc);
            // Before 05:00 on a Monday, the current week began on the previous Monday, 7 days
            // back.
            var lastWeekRefresh = todayRefresh.AddDays(-7);
            isWeeklyJustNewly = (ZTimeUtils.UtcDateTimeToTimeStamp(lastWeekRefresh) <= _lastTimeRefreshDailyTask);
        }

        // Whether a reset happens depends only on the daily check. The weekly result only decides
        // whether weekly activity and weekly chests are cleared too.
        if (!isDailyJustNewly)
        {
            RefreshDailyTask(!isWeeklyJustNewly);
            return true;
        }

        return false;
    }

    public void RefreshDailyTask(bool firstTimeOfWeek)
    {
        // Stamped with StableServerTime, the value CheckTaskRefresh will compare against on later
        // calls.
        _lastTimeRefreshDailyTask = ZTimeUtils.StableServerTime;

        _progress.Clear();

        _dailyActivity = 0;
		_openedDailyChests.Clear();
		_claimedDailyTasks.Clear();

        // Only on the first refresh of a week are weekly activity and opened weekly chests
        // cleared. Daily resets in between keep them.
        if (firstTimeOfWeek)
        {
            _weeklyActivity = 0;
			_openedWeeklyChests.Clear();
        }

		// don't refresh the ui by receiving a task server event, because it will show animtion to remove some task
		// and adding some new task, we don't wanna do this.

        Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
    }

    /// <summary>
    /// A missing id reads as 0, and the result is clamped to the target. A configured Param of 0 is
    /// treated as a target of 1. Example: stored 5 with Param 3 returns 3.
    /// </summary>
    public int GetProgress(int taskId)
    {
		int current = 0;
        _progress.TryGetValue(taskId, out current);

        int target = ZTableManager.Instance.GetDailyQuestByID(taskId).Param;
        if (target == 0)
            target = 1;

        return Mathf.Min(current, target);
    }

    // return: is the target achieved
    public bool SetProgress(int taskId, int progress)
    {
        // The previous value is read clamped, so only the crossing of the target reports true.
        // Example with target 3: setting 4 after 2 returns true, and setting 5 after 4 returns
        // false because the previous value reads as 3.
        int prevProgress = GetProgress(taskId);

        // The raw value is stored without clamping.
        _progress[taskId] = progress;

        int target = ZTableManager.Instance.GetDailyQuestByID(taskId).Param;
        if (target == 0)
            target = 1;

		bool isAchieved = progress >= target && prevProgress < target;

		// A data change is signalled only on that crossing, so increments that stay below the
		// target are not announced here.
		if (isAchieved)
		{
            Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
        }

        return isAchieved;
    }

    // return false, if the progress is not enough
    public bool ClaimDailyActivity(int taskId)
    {
        var taskCfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
		var taskProgress = GetProgress(taskId);

        // Uses the same target rule as GetProgress. Below the target, the method returns false and
        // changes nothing.
        int target = taskCfg.Param;
        if (target == 0)
            target = 1;

        if (taskProgress >= target)
        {
            _claimedDailyTasks.Add(taskCfg.Id);

            // The task's RewardActivity is added to both the daily and the weekly total.
            AddActivity(taskCfg.RewardActivity);
            Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();

            return true;
        }

        return false;
    }

    public bool IsDailyTaskClaimed(int taskId)
    {
        return _claimedDailyTasks.Contains(taskId);
    }

    /// <summary>
    /// Progress is clamped to the target, so "accomplished" here means the clamped value equals the
    /// target.
    /// </summary>
    public bool IsDailyTaskAcommplished(int taskId)
    {
        var taskCfg = ZTableManager.Instance.GetDailyQuestByID(taskId);
        var taskProgress = GetProgress(taskId);

        int target = taskCfg.Param;
        if (target == 0)
            target = 1;

        return (taskProgress >= target);
    }

    public bool AddProgress(int taskId, int delta)
    {
        // The delta is added to the clamped value, not the raw stored one. Example: stored 5 with
        // target 3, plus 1, stores 4.
        int progress = GetProgress(taskId);

        progress += delta;

        bool isAchieved = SetProgress(taskId, progress);

        return isAchieved;
    }

    /// <summary>
    /// Every claim raises both totals together. They differ only because the weekly total survives
    /// daily resets.
    /// </summary>
    public void AddActivity(int delta)
    {
        _dailyActivity += delta;
        _weeklyActivity += delta;

        Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();
    }

    // return true if the chest can be opened and has not been opened yet
    public bool ClaimDailyChest(int id)
    {
        // The id is appended only once, so after a success further claims return false until a
        // refresh clears the list.
        if (IsDailyChestOpenable(id) && !IsDailyChestOpened(id))
        {
            _openedDailyChests.Add(id);
            Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();

            return true;
        }

        return false;
    }

    // daily chest will refresh every day
    public bool IsSmallestDailyChestOpenable()
    {
        // Checks the chest returned by GetSmallestDailyChest against today's activity.
        var chestItem = FennoDorTableTools.GetSmallestDailyChest();
        
		return IsDailyChestOpenable(chestItem.Id);
    }

    public bool IsSmallestDailyChestOpenableInFuture(int timeDeltaInSeconds)
    {
        if (IsSmallestDailyChestOpenable())
        {
            var refreshTime = ZTimeUtils.GetNormalRefreshTime();
            // Stays true only if adding the delta to GetNormalRefreshTime keeps the same day of
            // the month. Example: a refresh time at 23:00 plus 7200 seconds moves to the next day
            // and gives false.
            if (refreshTime.AddSeconds(timeDeltaInSeconds).Day != refreshTime.Day)
            {
                return false;
            }

            return true;
        }
        return false;
    }

    public bool HasLeftActivitiesUnclaimed()
    {
        // Scans every quest table entry and returns true at the first task that is finished but
        // not claimed.
        foreach (var taskCfg in ZTableManager.Instance.GetDailyQuest().entries)
        {
            if (IsDailyTaskAcommplished(taskCfg.Id) && !IsDailyTaskClaimed(taskCfg.Id))
            {
                return true;
            }
        } 
        return false;
    }

    public bool HasChestUnclaimed()
    {
        foreach (var chestItem in ZTableManager.Instance.GetQuestActivityReward().entries)
        {
            // Any type other than exactly "daily" is checked against weekly activity and the
            // weekly opened list.
            if (chestItem.Type == "daily")
            {
                if (IsDailyChestOpenable(chestItem.Id) && !IsDailyChestOpened(chestItem.Id))
                {
                    return true;
                }
            }
            else
            {
                if (IsWeeklyChestOpenable(chestItem.Id) && !IsWeeklyChestOpened(chestItem.Id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasUnclaimedRewardIncludingChestAndActivity()
    {
        return (HasLeftActivitiesUnclaimed() || HasChestUnclaimed());
    }

    public bool HasUnclaimedRewardIncludingChestAndActivityInFuture(int timeDeltaInSeconds)
    {
        if (HasUnclaimedRewardIncludingChestAndActivity())
        {
            // Uses the same same-day test as IsSmallestDailyChestOpenableInFuture, applied here to
            // any unclaimed task or chest.
            var refreshTime = ZTimeUtils.GetNormalRefreshTime();
            if (refreshTime.AddSeconds(timeDeltaInSeconds).Day != refreshTime.Day)
            {
                return false;
            }

            return true;
        }
        return false;
    }

    public bool IsDailyChestOpenable(int id)
    {
        var chestItem = FennoDorTableTools.GetChestItem(id);
        
		// A chest becomes openable once daily activity reaches its requirement, so a requirement
		// of 0 is met from the start of the day.
		return chestItem.RequestActivityNum <= _dailyActivity;
    }

    public bool IsDailyChestOpened(int id)
    {
        // check all daily chests
        return _openedDailyChests.Contains(id);
    }

    public bool ClaimWeeklyChest(int id)
    {
        // Works like ClaimDailyChest but uses the weekly list, which only a first-of-week refresh
        // clears.
        if (IsWeeklyChestOpenable(id) && !IsWeeklyChestOpened(id))
        {
            _openedWeeklyChests.Add(id);
            Singleton<FennoDorRuntime>.Instance.userData.NotifyDataChange();

            return true;
        }

        return false;
    }

    public bool IsWeeklyChestOpenable(int id)
    {
        var chestItem = FennoDorTableTools.GetChestItem(id);

		// Compared with the weekly total, which keeps growing across the days of a week.
		return chestItem.RequestActivityNum <= _weeklyActivity;
    }

    public bool IsWeeklyChestOpened(int id)
    {
        return _openedWeeklyChests.Contains(id);
    }

    public int DailyActivity()
    {
        return _dailyActivity;
    }

    public int WeeklyActivity()
    {
        return _weeklyActivity;
    }
}
