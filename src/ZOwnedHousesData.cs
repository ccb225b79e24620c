/*
 * Keeps a user's owned houses, the index of the current house, and the ids of owned furniture
 * groups and furniture, and converts them to and from JSON. House order comes from the house table
 * sorted by Order. Room order is built from each house's rooms, sorted by Order within that house.
 * Changes are reported through notify methods, which forward to the owning ZUserData when there is
 * one. Reading currentHouse adds the first house when nothing is owned yet. FromJson restores the
 * houses, the index and the id lists, then removes houses with a duplicate id.
 */
using System;
using System.Collections.Generic;


public class ZOwnedHousesData : IJsonUserData
{
    #region Json
    /// <summary>
    /// ToJson writes all seven keys, but FromJson reads back only the first four. The three newest
    /// values are output only.
    /// </summary>
    const string KEY_HOUSES = "houses";
    const string KEY_HOUSE_INDEX = "houseIndex";
    const string KEY_OWNED_FURNITURE_GROUP_IDS = "ownedFurnitureGroupIds";
    const string KEY_OWNED_FURNITURE_IDS = "ownedFurnitureIds";
    const string KEY_NEWEST_ROOM_BEAUTY_VALUE = "newestRoomBeautyValue";
    const string KEY_NEWEST_HOUSE_ID = "newestHouseId";
    const string KEY_NEWEST_ROOM_ID = "newestRoomId";

    /// <summary>
    /// May be null. When it is, every notify method returns without doing anything.
    /// </summary>
    private ZUserData m_userData;
    #endregion

    public ZOwnedHousesData(ZUserData userData)
    {
        this.m_userData = userData;
    }

    /// <summary>
    /// -1 (INVALID_HOUSE_INDEX) means no house has been chosen yet. Together with an empty list, it
    /// is the state that makes currentHouse call addFirstHouse.
    /// </summary>
    private int m_houseIndex = -1; //当前房子

    /// <summary>
    /// Kept in unlock order, because addHouse appends. newestHouse reads the last element, and
    /// notifyNewHouseUnlocked pairs the last element with the second to last.
    /// </summary>
    private List<ZHouseData> m_houses = new List<ZHouseData>(); //拥有的房子
    /// <summary>
    /// obtainFurnitureGroup and obtainFurniture add an id only when it is not already present. All
    /// lookups are linear Contains calls.
    /// </summary>
    private List<int> m_ownedFurnitureGroupIds = new List<int>();//已获得的家具套装
    private List<int> m_ownedFurnitureIds = new List<int>();
    private const int INVALID_HOUSE_INDEX = -1;

    public ZUserData UserData { get { return m_userData; }}
    public List<ZHouseData> houses { get { return m_houses; } }

    public void addFirstHouse()
    {
        // Runs only on a fresh profile: no houses and no index. Later calls return at once, so a
        // first house is never added twice.
        if (m_houses.Count > 0 || m_houseIndex != INVALID_HOUSE_INDEX)
        {
            return;
        }
        if (sortedEntries == null || sortedEntries.Count == 0)
        {
            return;
        }
        // Takes the house with the lowest Order and passes 1 as the room id to unlock.
        var houseEntry = sortedEntries[0];
        addHouse(houseEntry, 1);
    }

    public List<ZTableHouse.Entry> sortedEntries
    {
        get
        {
            // Sorts the table's own list in place and returns that same list, so every read
            // re-sorts the shared table data. A null or empty list is returned as it is.
            var entries = ZTableManager.Instance.GetHouse().entries;
            if (entries == null || entries.Count == 0)
            {
                return entries;
            }

            // Subtracting the Orders gives ascending Order: Orders 3 and 1 give 2, so the entry
            // with Order 1 comes first. List.Sort is not stable, so entries with equal Order can
            // come out in any order.
            entries.Sort((lhs, rhs) =>
            {
                return lhs.Order - rhs.Order;
            });

            return entries;
        }
    }

    public List<ZTableRoom.Entry> sortedRoomEntries
    {
        get
        {

            // Builds a new list on each read, so callers may change it freely.
            var sortedRoomEntries = new List<ZTableRoom.Entry>();

            var houseEntries = sortedEntries;
            foreach (var houseEntry in houseEntries)
            {
                var sortedHouseRoomEntries = new List<ZTableRoom.Entry>();
                // Room slots whose id is 0 or less, or whose id has no room table entry, are
                // skipped.
                for (int roomIndex = 0; roomIndex < houseEntry._RoomCount; roomIndex++)
                {
                    var roomId = houseEntry.GetRoomByIndex(roomIndex);
                    if (roomId <= 0) continue;
                    var roomEntry = ZTableManager.Instance.GetRoomByID(roomId);
                    if (roomEntry == null) continue;
                    sortedHouseRoomEntries.Add(roomEntry);
                }

                // Room Order is compared only within one house, and houses keep their own Order.
                // Example: house A (Order 1) has rooms with Orders 2 and 1, and house B (Order 2)
                // has one room with Order 1. The result is A's Order 1 room, then A's Order 2
                // room, then B's room.
                sortedHouseRoomEntries.Sort((lhs, rhs) =>
                {
                    return lhs.Order - rhs.Order;
                });

                foreach (var sortedHouseRoomEntry in sortedHouseRoomEntries)
                {
                    sortedRoomEntries.Add(sortedHouseRoomEntry);
                }
            }
            return sortedRoomEntries;
        }
    }

    /// <summary>
    /// 当前房子数据
    /// </summary>
    public ZHouseData currentHouse
    {
        get
        {
            // A read can therefore add a house and send the unlock and data-change events.
            if (m_houses.Count == 0 && m_houseIndex == INVALID_HOUSE_INDEX)
            {
                addFirstHouse();
            }
            // Returns null when the index is still -1 or points past the list, for example after a
            // load that left the list empty.
            if (m_houseIndex < 0 || m_houseIndex >= m_houses.Count)
            {
                return null;
            }
            return m_houses[m_houseIndex];
        }
    }

    /// <summary>
    /// 刚获得的房子数据
    /// </summary>
    public ZHouseData newestHouse
    {
        get
        {
            //刚获得的房子
            if (m_houses.Count == 0)
            {
                return null;
            }
            // The last house added counts as the newest. After FromJson, this is the last house in
            // the JSON array.
            return m_houses[m_houses.Count - 1];
        }
    }

    /// <summary>
    /// 刚获得的房间数据
    /// </summary>
    public ZRoomData newestRoom
    {
        get
        {
            //刚获得的房子的最新的房间
            var houseData = newestHouse;
            if (houseData == null)
            {
                return null;
            }
            return houseData.newestRoom;
        }
    }

    /// <summary>
    /// 刚获得的房间里的物品的总美观值
    /// </summary>
    public int beautyValueOfNewestRoom
    {
        get
        {
            // Reads newestRoom without a check, so it needs at least one owned house that has a
            // room.
            return newestRoom.beautyValue;
        }
    }

    public int beautyValue
    {
        get
        {
            // The total is the sum of each owned house's beautyValue, over all houses.
            int result = 0;
            foreach (var house in m_houses)
            {
                result += house.beautyValue;
            }
            return result;
        }
    }

    /// <summary>
    /// 尝试解锁的
    /// </summary>
    public void tryUnlockHouse(int houseId, int unlockRoomId)
    {
        // Returns without changes when the house table is empty. The house is looked up by id, not
        // through the sorted list, and unknown ids are ignored.
        if (sortedEntries == null || sortedEntries.Count == 0)
        {
            return;
        }

        var houseIdx = houseId;
        var houseEntry = ZTableManager.Instance.GetHouseByID(houseIdx);
        if (houseEntry == null)
        {
            return;
        }
        // Calls addHouse with notify left false. If the house is already owned, only the room is
        // added.
        addHouse(houseEntry, unlockRoomId);
    }

    public bool isHouseUnlocked(ZTableHouse.Entry houseEntry)
    {
        ZHouseData unlockedHouse;
        return isHouseUnlocked(houseEntry, out unlockedHouse);
    }

    public ZHouseData getUnlockedHouse(ZTableHouse.Entry houseEntry)
    {
        ZHouseData unlockedHouse;
        isHouseUnlocked(houseEntry, out unlockedHouse);
        return unlockedHouse;
    }

    public bool isHouseUnlocked(ZTableHouse.Entry houseEntry, out ZHouseData unlockedHouse)
    {
        var isUnlocked = false;
        unlockedHouse = null;

        if (houseEntry == null)
        {
            return isUnlocked;
        }

        foreach (var house in m_houses)
        {

            // Matches on the table Id, and the first owned house with that Id is returned.
            if (house.entry.Id == houseEntry.Id)
            {
                isUnlocked = true;
                unlockedHouse = house;
                break;
            }
        }

        return isUnlocked;
    }

    public bool isRoomUnlocked(ZTableRoom.Entry roomEntry)
    {
        ZRoomData unlockedRoom;
        return isRoomUnlocked(roomEntry, out unlockedRoom);
    }

    public ZRoomData getUnlockedRoom(ZTableRoom.Entry roomEntry)
    {
        ZRoomData unlockedRoom;
        isRoomUnlocked(roomEntry, out unlockedRoom);
        return unlockedRoom;
    }

    public bool isRoomUnlocked(ZTableRoom.Entry roomEntry, out ZRoomData unlockedRoom)
    {
        var isUnlocked = false;
        unlockedRoom = null;

        if (roomEntry == null)
        {
            return isUnlocked;
        }

        foreach (var house in m_houses)
        {
            // Each owned house is asked in list order. The search stops at the first house that
            // reports the room as unlocked, and that house fills unlockedRoom.
            if (house.isRoomUnlocked(roomEntry, out unlockedRoom))
            {
                isUnlocked = true;
                break;
            }
        }

        return isUnlocked;

    }

    public void setFirstRoomAsCurrentOne()
    {

        var sortedRoomEntries = this.sortedRoomEntries;
        if (sortedRoomEntries.Count == 0)
        {
            return;
        }
        // The first room in global order is the lowest-Order room of the lowest-Order house.
        // setCurrentRoom makes it current only if some owned house accepts it.
        var firstRoomEntry = sortedRoomEntries[0];
        setCurrentRoom(firstRoomEntry);
    }

    public bool setCurrentRoom(ZTableRoom.Entry roomEntry)
    {
        var isFound = false;

        if (roomEntry == null)
        {
            return isFound;
        }

        var houseIndex = 0;
        // Each owned house is asked to make the room current, and the first one that accepts wins.
        // If none accepts, houseIndex ends equal to the house count but is not used.
        for (; houseIndex < m_houses.Count; houseIndex++)
        {
            var house = m_houses[houseIndex];

            if (house.setCurrentRoom(roomEntry))
            {
                isFound = true;
                break;
            }
        }

        // The index changes, and a data change is sent, only when the room is in a different house
        // from the current one.
        if (isFound && m_houseIndex != houseIndex)
        {
            m_houseIndex = houseIndex;
            notifyDataChange();
        }

        return isFound;

    }

    /// <summary>
    /// 当前房间的下一个房间是否已经解锁
    /// </summary>
    public bool isNextRoomUnlocked()
    {
        // Goes through currentHouse, which may first add a house. If the table has no entry for
        // NextRoom, isRoomUnlocked gets null and returns false.
        var nextRoomId = currentHouse.currentRoom.entry.NextRoom;
        var nextRoomEntry = ZTableManager.Instance.GetRoomByID(nextRoomId);

        return isRoomUnlocked(nextRoomEntry);
    }

    public ZTableHouse.Entry getHouseContainingRoom(ZTableRoom.Entry roomEntry)
    {
        ZTableHouse.Entry house = null;

        var sortedEntry = sortedEntries;
        // The break leaves only the inner loop, so the outer loop keeps going. If several houses
        // list the room, the last one in Order is returned. Returns null when no house lists it.
        foreach (var entry in sortedEntry)
        {
            for (int i = 0; i < entry._RoomCount; i++)
            {
                var roomid = entry.GetRoomByIndex(i);
                if (roomid == roomEntry.Id)
                {
                    house = entry;
                    break;
                }
            }
        }
        return house;
    }

    //解锁家具
    public void obtainFurnitureGroup(ZTableFurnitureGroup.Entry furnitureGroupEntry)
    {
        // The id is recorded only once. A first add sends the obtain event with isSpecial set to
        // true, then a data change.
        if (!m_ownedFurnitureGroupIds.Contains(furnitureGroupEntry.Id))
        {
            m_ownedFurnitureGroupIds.Add(furnitureGroupEntry.Id);
            notifyObtainFurnitureGroup(furnitureGroupEntry.Id, true);
            notifyDataChange();
        }
    }

    //拥有家具
    public bool ownedFurnitureGroup(ZTableFurnitureGroup.Entry furnitureGroupEntry)
    {
        if (furnitureGroupEntry == null) return false;
        return m_ownedFurnitureGroupIds.Contains(furnitureGroupEntry.Id);
    }

    public bool ownedFurnitureGroup(int furnitureGroupId)
    {
        return m_ownedFurnitureGroupIds.Contains(furnitureGroupId);
    }

    public void obtainFurniture(ZTableFurniture.Entry furnitureEntry)
    {
        // Same rule as for furniture groups: only a new id is added and reported, with isSpecial
        // set to true.
        if (!m_ownedFurnitureIds.Contains(furnitureEntry.Id))
        {
            m_ownedFurnitureIds.Add(furnitureEntry.Id);
            notifyObtainFurniture(furnitureEntry.Id, true);
            notifyDataChange();
        }
    }

    public bool ownedFurniture(ZTableFurniture.Entry furnitureEntry)
    {
        if (furnitureEntry == null) return false;
        return m_ownedFurnitureIds.Contains(furnitureEntry.Id);
    }

    public bool ownedFurniture(int furnitureId)
    {
        return m_ownedFurnitureIds.Contains(furnitureId);
    }

    #region Json Conversation
    public JSONObject ToJson()
    {
        // Houses are written in list order, so newestHouse is the same after a reload.
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        var houseJsons = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var house in m_houses)
        {
            houseJsons.Add(house.ToJson());
        }
        json.SetField(KEY_HOUSES, houseJsons);
        json.SetField(KEY_HOUSE_INDEX, m_houseIndex);

        var groupIds = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var groupId in m_ownedFurnitureGroupIds)
        {
            groupIds.Add(groupId);
        }
        json.SetField(KEY_OWNED_FURNITURE_GROUP_IDS, groupIds);

        var ownedFurnitureIdsJson = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var furnitureId in m_ownedFurnitureIds)
        {
            ownedFurnitureIdsJson.Add(furnitureId);
        }
        json.SetField(KEY_OWNED_FURNITURE_IDS, ownedFurnitureIdsJson);

        // Each newest value is -1 when no house or room exists.
        json.SetField(KEY_NEWEST_ROOM_BEAUTY_VALUE, newestRoom != null ? newestRoom.beautyValue : -1);
        json.SetField(KEY_NEWEST_HOUSE_ID, newestHouse != null ? (int)newestHouse.id : -1);
        json.SetField(KEY_NEWEST_ROOM_ID, newestRoom != null ? (int)newestRoom.id : -1);

        return json;
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }

        var houseJsons = json[KEY_HOUSES];
        // The house list is cleared and rebuilt only when the field is an array. Otherwise the
        // houses already in memory are kept.
        if (houseJsons.IsArray)
        {
            m_houses.Clear();
            for (int i = 0; i < houseJsons.Count; i++)
            {
                var houseJson = houseJsons[i];
                var house = new ZHouseData(this);
                house.FromJson(houseJson);
                m_houses.Add(house);
            }
        }

        // The index is checked after the houses are loaded. An index with no valid house is reset
        // to 0. Example: index 5 with two houses becomes 0. The currentHouse read here can add a
        // first house when the list is empty and the index is -1.
        json.GetField(ref m_houseIndex, KEY_HOUSE_INDEX);
        if (currentHouse == null || currentHouse.entry == null)
        {
            m_houseIndex = 0;
        }

        var groupIds = json[KEY_OWNED_FURNITURE_GROUP_IDS];
        if (groupIds.IsArray)
        {
            m_ownedFurnitureGroupIds.Clear();
            for (int i = 0; i < groupIds.Count; i++)
            {
                try
                {
                    // Each id is parsed from its text form. An entry that fails to parse is logged
                    // and skipped, and the other ids are still loaded.
                    m_ownedFurnitureGroupIds.Add(Int32.Parse(groupIds[i].ToString()));
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        var furnitureIds = json[KEY_OWNED_FURNITURE_IDS];
        if (furnitureIds.IsArray)
        {
            m_ownedFurnitureIds.Clear();
            for (int i = 0; i < furnitureIds.Count; i++)
            {
                try
                {
                    m_ownedFurnitureIds.Add(Int32.Parse(furnitureIds[i].ToString()));
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
        
        try
        {
            // Runs last, so duplicates are removed after the index has been checked. Any exception
            // is written to the console and rethrown to the caller of FromJson.
            correctHouses();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
    }

    #endregion

    #region Notification
    public void notifyDataChange()
    {
        if (m_userData == null) return;
        m_userData.NotifyDataChange();
    }

    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        if (m_userData == null) return;
        m_userData.NotifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    public void notifyCurRoomBeautyChanged()
    {
        if (m_userData == null) return;
        m_userData.NotifyCurRoomBeautyChanged();
    }

    public void notifyNewRoomUnlocked(ZRoomData roomData)
    {
        if (m_userData == null) return;
        // The previous room is the one before this room in global room order, and can be in an
        // earlier house. It is null for the first room or for a room not yet unlocked.
        var previousRoomData = getPreviousRoomData(roomData.entry);
        m_userData.NotifyNewRoomUnlocked(roomData, previousRoomData);
    }

    public void notifyNewHouseUnlocked()
    {
        if (m_houses.Count == 0) return;
        if (m_userData == null) return;
        var newHouseData = m_houses[m_houses.Count - 1];
        ZHouseData previousHouseData;
        // With only one house, the previous house is null. Otherwise it is the house unlocked just
        // before the newest one.
        if (m_houses.Count <= 1)
        {
            previousHouseData = null;
        }
        else
        {
            previousHouseData = m_houses[m_houses.Count - 2];
        }
        m_userData.NotifyNewHouseUnlocked(newHouseData, previousHouseData);
    }

    public void notifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        if (m_userData == null) return;
        m_userData.NotifyObtainFurnitureGroup(furnitureGroupId, isSpecial);
    }

    public void notifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        if (m_userData == null) return;
        m_userData.NotifyObtainFurniture(furnitureId, isSpecial);
    }

    public void notifyRoomDecoratedMark(ZRoomData roomData)
    {
        if (m_userData == null) return;
        m_userData.NotifyRoomDecoratedMark(roomData);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Reuses an unlocked house with this id, so calling again adds only the room. The new-house
    /// event is sent only when the house was newly added.
    /// </summary>
    public void addHouse(ZTableHouse.Entry entry, int unlockRoomId, bool notify = false)
    {
        // An existing house is found by matching table Id against the owned houses.
        var houseData = getUnlockedHouse(entry);
        var isNewHouse = houseData == null;
        if (houseData == null)
        {
            //没有解锁过的，则解锁
            houseData = new ZHouseData(this, entry.Id);
            m_houses.Add(houseData);
        }

        //顺便解锁房间
        houseData.addRoom(notify, unlockRoomId);

        // True only when the house just added is the first one. Later unlocks leave the current
        // house unchanged.
        if (m_houses.Count == 1) //如果这是第一个，则设置当前房子为第一个
        {
            m_houseIndex = 0;
        }
        if (isNewHouse)
        {
            notifyNewHouseUnlocked();
        }
        // Sent on every call, even when the house was already owned and only a room was added.
        notifyDataChange();
    }

    public bool isRoomTheLastOne(ZTableRoom.Entry roomEntry)
    {
        //已经是某个房子拥有的最后一个房间了
        if (roomEntry != null && roomEntry.NextRoom == 0)
        {
            return true;
        }
        return false;
    }

    private int getRoomIndex(ZTableRoom.Entry roomEntry)
    {
        if (roomEntry == null)
        {
            return -1;
        }
        var sortedRoomEntries = this.sortedRoomEntries;
        // Returns the room's position in global room order, or -1 when the entry is null or not
        // found.
        return sortedRoomEntries.FindIndex((aRoomEntry) => { return roomEntry.Id == aRoomEntry.Id; });
    }

    public ZRoomData getPreviousRoomData(ZTableRoom.Entry roomEntry)
    {
        if (roomEntry == null)
        {
            return null;
        }

        var sortedRoomEntries = this.sortedRoomEntries;
        var index = sortedRoomEntries.FindIndex((entry) => { return entry.Id == roomEntry.Id; });
        // Index 0 (the first room overall) and -1 (not found) both return null. Example: with
        // order [r1, r2, r3], r3 gives r2's data, or null if r2 is not unlocked.
        if (index <= 0)
        {
            return null;
        }
        ZRoomData lastRoomData;
        isRoomUnlocked(sortedRoomEntries[index - 1], out lastRoomData);
        return lastRoomData;
    }

    private void correctHouses()
    {
        // Goes through the currentHouse property, which may add a first house. With no current
        // house, duplicates are not removed.
        var currentHouse = this.currentHouse;
        if(currentHouse == null) return;
        var currentHouseId = currentHouse.id;
        var distinctHouses = new List<ZHouseData>();
        foreach (var house in m_houses)
        {
            // Keeps the first house for each id, in the original order.
            var foundIndex = distinctHouses.FindIndex((aHouse) => { return aHouse.id == house.id; });
            if (foundIndex < 0)
            {
                distinctHouses.Add(house);
            }
        }

        m_houses.Clear();
        m_houses.AddRange(distinctHouses);

        // The index is set to the first kept house with the current id. Example: ids [1, 2, 1, 3]
        // with index 2 (id 1) become [1, 2, 3] with index 0.
        m_houseIndex = m_houses.FindIndex((house) => { return house.id == currentHouseId; });
    }
    #endregion

    public ZHouseData GetCurHouse()
    {
        // Unlike currentHouse, this never adds a first house. It returns null for the invalid
        // index or any index out of range.
        if (m_houseIndex == INVALID_HOUSE_INDEX)
        {
            return null;
        }
        if (m_houseIndex < 0 || m_houseIndex >= m_houses.Count)
        {
            return null;
        }
        return m_houses[m_houseIndex];
    }

    public ZFurnitureGroupData GetFurGroupDataById(int groupId)
    {
        // Houses are searched in order, and the first group found is returned. Returns null when
        // no house has the id.
        foreach (var house in m_houses)
        {
            var groupData = house.GetFurGroupDataById(groupId);
            if (groupData != null) return groupData;
        }
        return null;
    }
}
