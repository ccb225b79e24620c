/*
 * Answers game questions by searching the data tables from ZTableManager.Instance and, for some
 * questions, the player state in FennoDorRuntime.Instance.userData. Most lookups scan a table's
 * entries in order and return the first match, or null, 0 or -1 when nothing matches. Three
 * results are built on first use and kept in static fields: item ids keyed by type and parameter,
 * the sorted beginner pack array, and the bad-word samples. Reset clears the first two.
 * ReloadTables reloads the tables, then calls Reset, then refreshes the localization string table,
 * so later lookups read the new data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class FennoDorTableTools
{
    #region Table Caches

    /// <summary>
    /// Maps the enum name joined to the id string (FURNITURE with "12" gives "FURNITURE12") to the
    /// found item id. A miss is stored as 0 as well, so a missing row stays 0 until Reset.
    /// </summary>
    static Dictionary<string, int> _itemTableCache = new Dictionary<string, int>();
    #endregion

    #region Helper functions related to tables

    /// <summary>
    /// Swaps in an empty dictionary and nulls the pack array, so the next GetItemId or
    /// GetBeginnerPackEntries call rebuilds from the current tables.
    /// </summary>
    public static void Reset()
    {
        _itemTableCache = new Dictionary<string, int>();
        _beginnerPackEntries = null;
    }

    /// <summary>
    /// Matches an item row whose Type equals the lowercased enum name and whose TypeParam equals
    /// id. For FURNITURE and "12", the row must have Type "furniture" and TypeParam "12". The first
    /// matching row wins, and 0 is returned when no row matches.
    /// </summary>
    public static int GetItemId(ZUserData.ItemType itemType, string id)
    {
        int itemId = 0;

        string type = itemType.ToString().ToLower();
        string uniqueId = itemType + id;
        if (_itemTableCache.TryGetValue(uniqueId, out itemId))
        {
            return itemId;
        }

        List<ZTableItem.Entry> lures = ZTableManager.Instance .GetItem().entries;
        foreach (var userItemCfg in lures)
        {
            if (userItemCfg.TypeParam == id && userItemCfg.Type == type)
            {
                itemId = userItemCfg.Id;
                break;
            }
        }

        // The key is only added after TryGetValue missed, so this Add does not hit an existing
        // key.
        _itemTableCache.Add(uniqueId, itemId);

        return itemId;
    }

    /// <summary>
    /// Fixed table of item ids for the currency-like and furniture types. INVALID and any type not
    /// listed here both give 0.
    /// </summary>
    public static int GetItemIdOfType(ZUserData.ItemType itemType)
    {
        switch (itemType)
        {
            case ZUserData.ItemType.INVALID:
                {
                    return 0;
                }
            case ZUserData.ItemType.COIN:
                {
                    return 1;
                }
            case ZUserData.ItemType.GEM:
                {
                    return 2;
                }
            case ZUserData.ItemType.ENERGY:
                {
                    return 3;
                }
            case ZUserData.ItemType.BEAUTY:
                {
                    return 4;
                }
            case ZUserData.ItemType.UNLIMITED_ENERGY:
                {
                    return 5;
                }
            case ZUserData.ItemType.TICKET:
                {
                    return 6;
                }
            case ZUserData.ItemType.BOOSTER:
                {
                    return 11;
                }
            case ZUserData.ItemType.FURNITURE:
                {
                    return 101;
                }
            case ZUserData.ItemType.FURNITURE_GROUP:
                {
                    return 10101;
                }
            default:
                return 0;
        }
    }


    /// <summary>
    /// Null until the first GetBeginnerPackEntries call, and set back to null by Reset.
    /// </summary>
    static ZTableIapStore.Entry[] _beginnerPackEntries = null;
    public static ZTableIapStore.Entry[] GetBeginnerPackEntries()
    {
        if (_beginnerPackEntries == null)
        {
            List<ZTableIapStore.Entry> iapEntries = ZTableManager.Instance.GetIapStore().entries;

            // Keeps visible beginner rows (Type "beginner", IsShow 1) sorted ascending by Order.
            // OrderBy is stable, so rows with equal Order keep their table order. The same array
            // instance is returned on every later call.
            _beginnerPackEntries = iapEntries
                .Where(e => e.Type == "beginner" && e.IsShow == 1)
                .OrderBy(e => e.Order)
                .ToArray();
        }

        return _beginnerPackEntries;
    }

    /// <summary>
    /// A LimitdTime of zero or less returns 1, so packs with no limit always count as having time
    /// left. Otherwise the result is the limit minus the time elapsed since activation, clamped at
    /// 0. For limit 3600 and activation at 1000: now 2000 gives 2600, and now 5000 gives 0.
    /// </summary>
    public static int GetPackLeftTime(this ZTableIapStore.Entry entry)
    {
        if (entry.LimitdTime <= 0)
        {
            return 1;
        }

        int acquiredTime = FennoDorRuntime.Instance.userData.iapData.GetProductActiveTime(entry.Id);

        // The clock value and the stored activation time must share units for the subtraction
        // below to mean elapsed time.
        int now = ZTimeUtils.GetLocalStableTime(); //now is local time.
        return Math.Max(0, entry.LimitdTime - now + acquiredTime);
    }


    /// <summary>
    /// Reads the stored buy count of this pack's product id from the player's IAP data.
    /// </summary>
    public static int GetPurchaseCount(this ZTableIapStore.Entry entry)
    {
        return FennoDorRuntime.Instance.userData.iapData.GetProductBuyCount(entry.Id);
    }

    /// <summary>
    /// Compares each row's Type with the enum's integer value and returns the first match, or null.
    /// </summary>
    public static ZTableDailyQuest.Entry GetDailyTaskCfg(ZDailyTaskType taskType)
    {
        foreach (var entry in ZTableManager.Instance.GetDailyQuest().entries)
        {
            if (entry.Type == (int)taskType)
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new list on every call, holding the reward rows with Type "daily" in table order.
    /// </summary>
    public static List<ZTableQuestActivityReward.Entry> GetDailyActivityChestItems()
    {
        List<ZTableQuestActivityReward.Entry> cfgs = new List<ZTableQuestActivityReward.Entry>();

        foreach (var entry in ZTableManager.Instance.GetQuestActivityReward().entries)
        {
            if (entry.Type == "daily")
            {
                cfgs.Add(entry);
            }
        }

        return cfgs;
    }

    /// <summary>
    /// Same filter as the daily version, but for rows with Type "weekly".
    /// </summary>
    public static List<ZTableQuestActivityReward.Entry> GetWeeklyActivityChestItems()
    {
        List<ZTableQuestActivityReward.Entry> cfgs = new List<ZTableQuestActivityReward.Entry>();

        foreach (var entry in ZTableManager.Instance.GetQuestActivityReward().entries)
        {
            if (entry.Type == "weekly")
            {
                cfgs.Add(entry);
            }
        }

        return cfgs;
    }

    /// <summary>
    /// Linear search by Id; null when no row has it.
    /// </summary>
    public static ZTableQuestActivityReward.Entry GetChestItem(int id)
    {
        foreach (var entry in ZTableManager.Instance.GetQuestActivityReward().entries)
        {
            if (entry.Id == id)
            {
                return entry;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans every reward row, whatever its Type, for the lowest RequestActivityNum. The strict
    /// comparison keeps the first row on ties. Rows at 99999 or above are never picked, and an
    /// empty table gives null.
    /// </summary>
    public static ZTableQuestActivityReward.Entry GetSmallestDailyChest()
    {
        int cTmp = 99999;
        ZTableQuestActivityReward.Entry entryTmp = null;
        foreach (var entry in ZTableManager.Instance.GetQuestActivityReward().entries)
        {
            if (entry.RequestActivityNum < cTmp)
            {
                cTmp = entry.RequestActivityNum;
                entryTmp = entry;
            }
        }

        return entryTmp;
    }

    #endregion


    #region Monthly sign-In
    /// <summary>
    /// Returns the first row whose Year and Month both match. With no match it logs an error and
    /// falls back to the first row, and the List indexer throws if the table is empty.
    /// </summary>
    public static ZTableMonthlySignIn.Entry GetMonthlySignInCfg(int year, int month)
    {
        foreach (var cfg in ZTableManager.Instance.GetMonthlySignIn().entries)
        {
            if (cfg.Year == year && cfg.Month == month)
            {
                return cfg;
            }
        }

        Debug.LogError("Cannot find any monthly sign in config matches year " + year + " and month " + month);

        return ZTableManager.Instance.GetMonthlySignIn().entries[0];
    }

    /// <summary>
    /// Reads the unlock level of the "monthly_sign_in" feature row; 0 when the row is absent.
    /// </summary>
    public static int MonthlySignInOpenLevel()
    {
        foreach (var entry in ZTableManager.Instance.GetNewFeature().entries)
        {
            if (entry.Id == "monthly_sign_in")
            {
                return entry.UnlockLevel;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same lookup for the "daily_quest" feature row, also 0 when absent.
    /// </summary>
    public static int DailyTaskOpenLevel()
    {
        foreach (var entry in ZTableManager.Instance.GetNewFeature().entries)
        {
            if (entry.Id == "daily_quest")
            {
                return entry.UnlockLevel;
            }
        }

        return 0;
    }

    #endregion

    /// <summary>
    /// Logs an error and returns null for an unknown item id; otherwise returns the row's Icon
    /// string.
    /// </summary>
    public static string GetItemIcon(int itemId)
    {
        var entry = ZTableManager.Instance.GetItemByID(itemId);
        if (entry == null)
        {
            Debug.LogError("Item " + itemId + " is not existing");
            return null;
        }

        return entry.Icon;
    }

    /// <summary>
    /// A PriceType of 2 is what this code treats as special pricing.
    /// </summary>
    public static bool IsSpecialPriceType(this ZTableFurnitureGroup.Entry entry)
    {
        return entry.PriceType == 2;
    }

    /// <summary>
    /// For new furnitures, answer which story is waiting for trigger and need a chance to record the original color for a feature `recover color`.
    /// </summary>
    /// <returns></returns>
    public static List<ZTableStory.Entry> IsFurnitureActionRecordNeeded()
    {
        // Collects, in table order, every story that passes HasPreStoryAndWaitForTrigger.
        List<ZTableStory.Entry> cfgs = new List<ZTableStory.Entry>();

        foreach (var entry in ZTableManager.Instance.GetStory().entries)
        {
            if (HasPreStoryAndWaitForTrigger(entry.Id))
            {
                cfgs.Add(entry);
            }
        }

        return cfgs;
    }

    /// <summary>
    /// Answer if the story has an prestory that has been passed, and also wait for trigger.
    /// </summary>
    /// <param name="storyId"></param>
    /// <returns></returns>
    public static bool HasPreStoryAndWaitForTrigger(string storyId)
    {
        ZUserData userData = FennoDorRuntime.Instance.userData;
        ZTableStory.Entry story = ZTableManager.Instance.GetStoryByID(storyId);
        // All four must hold: the story names a pre-story, the story itself is not passed, the
        // pre-story is passed, and its trigger type is PreStoryPassed.
        if (!string.IsNullOrEmpty(story.PreStoryId) &&
            !userData.IsStoryPassed(storyId) && userData.IsStoryPassed(story.PreStoryId) && story.Trigger == (int)ZStoryTriggerType.PreStoryPassed)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// find out which group does this furniture belong to then, the returned value make it easy to find the original color of this furniture.
    /// </summary>
    /// <param name="furnitureId"></param>
    /// <returns></returns>
    public static ZTableFurnitureGroup.Entry FindGroupForFurniture(int furnitureId)
    {
        // Walks each group's select-show slots from index 0 and stops a group at the first slot
        // that is zero or negative. The first group listing the furniture is returned, and null if
        // none does.
        foreach (var cfg in ZTableManager.Instance.GetFurnitureGroup().entries)
        {
            int index = 0;
            int fid = cfg.GetSelectShowByIndex(index);
            while(fid > 0)
            {
                if (fid == furnitureId)
                {
                    return cfg;
                }
                index++;
                fid = cfg.GetSelectShowByIndex(index);
            }
        }

        return null;
    }

    public static ZTableRoom.Entry FindRoomForFurnitureGroup(int groupId)
    {
        // Chains group row to its RoomId to the room row; the group row is used without a null
        // check.
        var fg = ZTableManager.Instance.GetFurnitureGroupByID(groupId);
        var room = ZTableManager.Instance.GetRoomByID(fg.RoomId);
        return room;
    }

    public static ZTableHouse.Entry FindHouseForRoom(int roomId)
    {
        // Each house is searched through at most 20 room slots, stopping early at the first slot
        // that is zero or negative. The first house that lists roomId is returned, otherwise null.
        int maxRoomCount = 20;
        var room = ZTableManager.Instance.GetRoomByID(roomId);
        foreach (var cfg in ZTableManager.Instance.GetHouse().entries)
        {
            for (int j = 0; j < maxRoomCount; ++j)
            {
                var r = cfg.GetRoomByIndex(j);
                if (r == roomId)
                {
                    return cfg;
                }
                else if (r <= 0)
                {
                    break;
                }
            }
        }

        return null;
    }

    public static int GetRoomIndexOfHouse(int houseId, int roomId)
    {
        ZTableHouse.Entry houseCfg = ZTableManager.Instance.GetHouseByID(houseId);
        if (houseCfg == null)
        {
            return -1;
        }

        // Unlike FindHouseForRoom, this bounds the scan by the house's _RoomCount rather than by a
        // zero slot. The result is the slot position of the room, or -1 when the house or room is
        // not found.
        int roomCount = houseCfg._RoomCount;
        for (int i = 0; i < roomCount; ++i)
        {
            if (houseCfg.GetRoomByIndex(i) == roomId)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// A group counts as default if it is among the four lowest ids of the groups in its room whose
    /// PreFurGroup is 0. For ids 7, 3, 12, 5, 9 the sorted list is 3, 5, 7, 9, 12, so 9 is at index
    /// 3 (true) and 12 at index 4 (false). A group with a nonzero PreFurGroup is never in the list,
    /// so it gets -1 and false.
    /// </summary>
    public static bool IsFurnitureGroupDefault(int furnitureGroupId)
    {
        var fgCfg = ZTableManager.Instance.GetFurnitureGroupByID(furnitureGroupId);
        int roomId = fgCfg.RoomId;

        List<int> defaultGroupsInARoom = new List<int>();
        foreach (var cfg in ZTableManager.Instance.GetFurnitureGroup().entries)
        {
            if (cfg.RoomId == roomId && cfg.PreFurGroup == 0)
            {
                defaultGroupsInARoom.Add(cfg.Id);
            }
        }

        defaultGroupsInARoom.Sort();
        int index = defaultGroupsInARoom.IndexOf(furnitureGroupId);
        return index >= 0 && index < 4;
    }

    /// <summary>
    /// The refs change only on a match. The break leaves only the slot loop and the outer loop
    /// keeps going, so when several groups list the furniture, the last group's type and number are
    /// kept.
    /// </summary>
    public static bool GetFurnitureShowPriceInfo(int furnitureId, ref int showPriceType, ref int showPriceNum)
    {
        bool ok = false;
        List<ZTableFurnitureGroup.Entry> entries = ZTableManager.Instance.GetFurnitureGroup().entries;
        foreach (ZTableFurnitureGroup.Entry entry in entries)
        {
            for (int i = 0; i < entry._SelectShowCount; ++i)
            {
                if (entry.GetSelectShowByIndex(i) == furnitureId)
                {
                    showPriceType = entry.GetShowPriceTypeByIndex(i);
                    showPriceNum = entry.GetShowPriceNumByIndex(i);
                    ok = true;
                    break;
                }
            }
        }

        return ok;
    }

    /// <summary>
    /// Reads TypeParam as a furniture id without checking the item's Type. int.Parse throws
    /// FormatException on non-numeric text, and a missing item gives null.
    /// </summary>
    public static ZTableFurniture.Entry GetFurnitureEntryFromItemId(int itemId)
    {
        var entry = ZTableManager.Instance.GetItemByID(itemId);
        if (entry == null)
        {
            return null;
        }

        int furnitureId = int.Parse(entry.TypeParam);
        return ZTableManager.Instance.GetFurnitureByID(furnitureId);
    }

    /// <summary>
    /// Only items whose Type is "furniture_group" map to a group, using TypeParam as the group id;
    /// other items give null.
    /// </summary>
    public static ZTableFurnitureGroup.Entry GetFurnitureGroupByItemId(int itemId)
    {
        var entry = ZTableManager.Instance.GetItemByID(itemId);
        if (entry.Type == ZUserData.ItemType.FURNITURE_GROUP.ToString().ToLower())
        {
            string fgId = entry.TypeParam;
            var fg = ZTableManager.Instance.GetFurnitureGroupByID(Convert.ToInt32(fgId));
            return fg;
        }

        return null;
    }

    /// <summary>
    /// Walks at most 50 dialog slots and stops at the first value that is zero or negative. It
    /// returns the last positive dialog id, or -1 for a null story or an empty first slot.
    /// </summary>
    public static int GetLastStepOfStory(ZTableStory.Entry story)
    {
        if (story == null)
        {
            return -1;
        }

        int maxCount = 50;
        int lastStepId = -1;
        for (int i = 0; i < maxCount; ++i)
        {
            int dialogId = story.GetDialogByIndex(i);
            if (dialogId <= 0)
            {
                break;
            }
            else
            {
                lastStepId = dialogId;
            }
        }

        return lastStepId;
    }

    /// <summary>
    /// Returns the first story that is not yet passed, has trigger NewRoomUnlocked, and whose
    /// TriggerPara room is unlocked for the player. A parse or lookup exception is printed and
    /// rethrown, so one malformed TriggerPara ends the whole search.
    /// </summary>
    public static ZTableStory.Entry GetUntriggeredStoryForRoomUnlocked()
    {
        ZUserData userData = FennoDorRuntime.Instance.userData;
        foreach(var cfg in ZTableManager.Instance.GetStory().entries)
        {
            if (cfg.Trigger == (int)ZStoryTriggerType.NewRoomUnlocked && !userData.IsStoryPassed(cfg.Id))
            {
                try
                {
                    int roomId = Convert.ToInt32(cfg.TriggerPara);
                    var room = ZTableManager.Instance.GetRoomByID(roomId);
                    bool roomUnlocked = userData.ownedHouses.isRoomUnlocked(room);
                    if (roomUnlocked)
                    {
                        return cfg;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// For FurnitureSet triggers, TriggerPara holds a furniture group id. The story is returned
    /// only when that group's room is unlocked and the player's data for the group is marked
    /// decorated.
    /// </summary>
    public static ZTableStory.Entry GetUntriggeredStoryForFurGroupUnlocked()
    {
        ZUserData userData = FennoDorRuntime.Instance.userData;
        foreach (var cfg in ZTableManager.Instance.GetStory().entries)
        {
            if (cfg.Trigger == (int)ZStoryTriggerType.FurnitureSet && !userData.IsStoryPassed(cfg.Id))
            {
                try
                {
                    int fgId = Convert.ToInt32(cfg.TriggerPara);
                    var room = FennoDorTableTools.FindRoomForFurnitureGroup(fgId);
                    ZRoomData roomData = userData.ownedHouses.getUnlockedRoom(room);
                    if (roomData != null)
                    {
                        ZFurnitureGroupData fgd = roomData.getFurnitureGroup(fgId);
                        if (fgd != null && fgd.decorated)
                        {
                            return cfg;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }

            }
        }

        return null;
    }

    /// <summary>
    /// For FurnitureShown triggers, the group qualifies if it is decorated. It also qualifies if it
    /// is unlocked and its PreFurGroup either has no data in the room or is decorated with a valid
    /// select-show.
    /// </summary>
    public static ZTableStory.Entry GetUntriggeredStoryForFurGroupShown()
    {
        ZUserData userData = FennoDorRuntime.Instance.userData;
        foreach (var cfg in ZTableManager.Instance.GetStory().entries)
        {
            if (cfg.Trigger == (int)ZStoryTriggerType.FurnitureShown && !userData.IsStoryPassed(cfg.Id))
            {
                try
                {
                    int fgId = Convert.ToInt32(cfg.TriggerPara);
                    var room = FennoDorTableTools.FindRoomForFurnitureGroup(fgId);
                    ZRoomData roomData = userData.ownedHouses.getUnlockedRoom(room);
                    if (roomData != null)
                    {
                        ZFurnitureGroupData fgd = roomData.getFurnitureGroup(fgId);

                        if (fgd != null)
                        {
                            int previousFGId = fgd.entry.PreFurGroup;
                            var fgdPre = roomData.getFurnitureGroup(previousFGId);                            
                            // A missing predecessor in the room data counts as satisfied, so a
                            // group with no usable predecessor needs only to be unlocked.
                            bool previousFushinValid = (fgdPre == null) || (fgdPre.decorated && !fgdPre.selectShowIdInvalid);

                            if (fgd.decorated || (fgd.unlocked && previousFushinValid))
                            {
                                return cfg;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }

            }
        }

        return null;
    }


    /// <summary>
    /// Builds a new list of the story rows whose HouseId matches, in table order.
    /// </summary>
    public static List<ZTableStory.Entry> GetStoriesByHouseId(int houseId)
    {
        List<ZTableStory.Entry> cfgs = new List<ZTableStory.Entry>();
        foreach (var cfg in ZTableManager.Instance.GetStory().entries)
        {
            if (cfg.HouseId == houseId)
            {
                cfgs.Add(cfg);
            }
        }

        return cfgs;
    }

    /// <summary>
    /// Builds a new list of the furniture group rows whose RoomId matches, in table order.
    /// </summary>
    public static List<ZTableFurnitureGroup.Entry> GetFurGroupsByRoomId(int roomId)
    {
        List<ZTableFurnitureGroup.Entry> cfgs = new List<ZTableFurnitureGroup.Entry>();
        foreach (var cfg in ZTableManager.Instance.GetFurnitureGroup().entries)
        {
            if (cfg.RoomId == roomId)
            {
                cfgs.Add(cfg);
            }
        }

        return cfgs;
    }
    
    /// <summary>
    /// Returns true only for items whose subtype is FURNITURE or FURNITURE_GROUP. The out value
    /// then reports ownership of the TypeParam id. Every other path, including an unknown item,
    /// sets owned to false and returns false.
    /// </summary>
    public static bool IsItemFurnitureOrGroup(int itemId, out bool owned)
    {
        var cfg = ZTableManager.Instance.GetItemByID(itemId);
        if (cfg == null)
        {
            owned = false;
            return false;
        }

        ZUserData.ItemType type = ZUserDataUtils.GetSubType(cfg);
        if (type == ZUserData.ItemType.FURNITURE || type == ZUserData.ItemType.FURNITURE_GROUP)
        {
            int furId = Convert.ToInt32(cfg.TypeParam);
            if (type == ZUserData.ItemType.FURNITURE)
            {
                owned = FennoDorRuntime.Instance.userData.ownedHouses.ownedFurniture(furId);
            }
            else
            {
                owned = FennoDorRuntime.Instance.userData.ownedHouses.ownedFurnitureGroup(furId);
            }

            return true;
        }

        owned = false;
        return false;
    }
    

    /// <summary>
    /// Finds the room whose NextRoom is roomId, so it returns the room that comes before the given
    /// room in the NextRoom chain. It returns the first such row, or null.
    /// </summary>
    public static ZTableRoom.Entry GetUnlockSelfRoomEntry(int roomId)
    {
        List<ZTableRoom.Entry> rooms = ZTableManager.Instance.GetRoom().entries;
        foreach (var room in rooms)
        {
            if (room.NextRoom == roomId)
            {
                return room;
            }
        }

        return null;
    }

    /// <summary>
    /// The order matters. Caches are cleared only after the new tables are loaded, so the next
    /// lookup rebuilds from fresh data, and the string table is refreshed last.
    /// </summary>
    public static void ReloadTables(string tableRootPath, int abTestGroup)
    {
        ZTableManager.Instance.ReloadTables(tableRootPath, abTestGroup);

        FennoDorTableTools.Reset();
        Singleton<ZLocalizationManager>.Instance.UpdateStringTable();
    }

    /// <summary>
    /// Returns the row count of the M3 level table.
    /// </summary>
    public static int GetMaxLevel()
    {
        return ZTableManager.Instance.GetM3Level().entries.Count;
    }

    /// <summary>
    /// Parallel to _isStrict, index for index. Both lists are filled once from the bad-word table
    /// and are not cleared by Reset or ReloadTables.
    /// </summary>
    static List<string> _samples;
    static List<bool> _isStrict;
    /// <summary>
    /// A strict sample is skipped unless its length equals the input's, so it only matches the
    /// whole input. A non-strict sample matches anywhere inside it. With sample "ab", the input
    /// "abc" is skipped if strict and matches if not. Any non-empty KMPSearch result counts as a
    /// hit.
    /// </summary>
    static bool _ContainsBadWord(string input)
    {
        if (_samples == null)
        {
            _samples = new List<string>();
            _isStrict = new List<bool>();
            List<ZTableBadWords.Entry> entries = ZTableManager.Instance.GetBadWords().entries;
            foreach (var entry in entries)
            {
                _samples.Add(entry.Value);
                _isStrict.Add(entry.Strict == 1);
            }
        }

        for (int i = 0; i < _samples.Count; ++i)
        {
            string sample = _samples[i];
            bool strict = _isStrict[i];
            if (strict && sample.Length != input.Length)
            {
                continue;
            }
            List<int> ret = GameUtils.KMPSearch(input, sample);
            if (ret.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsNickNameBadWord(string input)
    {
        // Splits on single spaces only and drops parts that are empty after trimming, so "  foo
        // bar" checks "foo" and "bar". The kept parts are not trimmed, and tabs do not split
        // words.
        string[] orgSplited = input.Split(' ');
        List<string> splited = new List<string>();
        foreach (var part in orgSplited)
        {
            if (part.Trim() != string.Empty)
            {
                splited.Add(part);
            }
        }

        foreach (var piece in splited)
        {
            if (_ContainsBadWord(piece))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A story with an empty TriggerPara matches any para for its trigger type. Table order decides
    /// whether such a wildcard row or an exact match is returned first.
    /// </summary>
    public static ZTableStory.Entry GetStoryByTriggerTypeAndPara(int type, string para)
    {
        foreach (var cfg in ZTableManager.Instance.GetStory().entries)
        {
            if (cfg.Trigger == type)
            {
                if (cfg.TriggerPara == para || cfg.TriggerPara.Length == 0)
                {
                    return cfg;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Compares the player's level with BeginnerPackRecommendLevel from game config row 1,
    /// inclusive: level 5 with a recommended 5 is unlocked.
    /// </summary>
    public static bool IsBeginnerPackUnlocked()
    {
        var globalCfg = ZTableManager.Instance.GetGameConfigByID(1);
        int level = FennoDorRuntime.Instance.userData.GetLevel();
        return level >= globalCfg.BeginnerPackRecommendLevel;
    }

    /// <summary>
    /// True when any visible beginner pack still has time left and has never been bought. Because
    /// GetPackLeftTime returns 1 for unlimited packs, an unbought unlimited pack always counts.
    /// </summary>
    public static bool HasActiveBeginnerPack()
    {
        var packs = FennoDorTableTools.GetBeginnerPackEntries();

        foreach (var pack in packs)
        {
            if (pack.GetPackLeftTime() > 0 && pack.GetPurchaseCount() == 0)
            {
                return true;
            }
        }

        return false;
    }
}
