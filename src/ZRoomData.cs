/*
 * Holds one room's furniture groups, its decorated flag and the rules that unlock groups and the
 * next room. The constructor that takes a room id builds the groups from the furniture group
 * table. The other constructor leaves the id invalid until FromJson restores saved groups;
 * addNewConfiguredFurnitureGroups then merges them with the current table and tryMarkDecorated
 * re-checks the flag. Unlocking is limited per room by the table's InDesignFurGroup count and by
 * each group's PreFurGroup prerequisite. Change notifications are passed to the owning ZHouseData.
 */
using System;
using System.Collections.Generic;

public class ZRoomData : IJsonUserData
{
    private const string KEY_ROOM_ID = "roomId";
    private const string KEY_FURNITURE_GROUPS = "furnitureGroups";
    private const string KEY_DECORATED = "decorated";

    private const int INVALID_ROOM_ID = -1;

    public int id { get { return m_roomId; } }
    /// <summary>
    /// Looked up in the room table on every access, so it is null when the id is invalid or not
    /// configured; several methods below return early in that case.
    /// </summary>
    public ZTableRoom.Entry entry { get { return ZTableManager.Instance.GetRoomByID(m_roomId); } }
    public ZHouseData houseData { get { return m_houseData; } }
    public bool decorated { get { return m_decorated; } }
    public List<ZFurnitureGroupData> furnitureGroups { get { return m_furnitureGroups; } }
    public List<ZFurnitureGroupData> lockedFurnitureGroups { get { return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.locked); } }
    public List<ZFurnitureGroupData> unlockedFurnitureGroups { get { return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.unlocked); } }
    public List<ZFurnitureGroupData> decoratedFurnitureGroups { get { return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.decorated); } }
    /// <summary>
    /// Counts only groups whose table ShowType is 0; tryUnlockFurnitureGroup treats this count as
    /// the design slots already in use.
    /// </summary>
    public List<ZFurnitureGroupData> iconShowingFurnitureGroups { get { return m_furnitureGroups.FindAll(furnitureGroup => furnitureGroup.iconShowing && furnitureGroup.entry.ShowType == 0); } }
    public int beautyValue
    {
        get
        {
            // Adds the beauty of each group that is decorated with a valid show selection; every
            // other group contributes nothing.
            var ret = 0;
            Action<ZFurnitureGroupData> visitor = (furnitureGroupData) => {
                if (furnitureGroupData.decorated && !furnitureGroupData.selectShowIdInvalid)
                {
                    ret += furnitureGroupData.beautyValue;
                }
            };
            iterateFurnitureGroups(visitor);
            return ret;
        }
    }

    public ZFurnitureGroupData operatedFurnitureGroupData { get { return m_operatedFurnitureGroupData; } }

    public ZRoomData(ZHouseData houseData, int roomId)
    {
        m_houseData = houseData;
        m_roomId = roomId;
        initialize();
    }

    public ZRoomData(ZHouseData houseData)
    {
        m_houseData = houseData;
    }

    int m_roomId = INVALID_ROOM_ID;
    ZHouseData m_houseData;
    List<ZFurnitureGroupData> m_furnitureGroups = new List<ZFurnitureGroupData>();
    ZFurnitureGroupData m_operatedFurnitureGroupData;
    bool m_decorated = false;

    public void initialize()
    {
        if (m_roomId == INVALID_ROOM_ID)
        {
            return;
        }

        if (entry == null)
        {
            return;
        }

        var entries = ZTableManager.Instance.GetFurnitureGroup().entries;
        var filteredEntries = new List<ZTableFurnitureGroup.Entry>();
        foreach (var entry in entries)
        {
            if (entry.RoomId == m_roomId)
            {
                filteredEntries.Add(entry);
            }
        }

        // sort entries by order
        filteredEntries.Sort((lhs, rhs) => lhs.Order - rhs.Order);

        int numInitialLock = this.entry.InDesignFurGroup;
        int numUnlocked = 0;
        // Id 0 stands for no prerequisite, so groups with PreFurGroup 0 qualify from the start.
        var unlockedIds = new HashSet<int>() { 0 };

        m_furnitureGroups.Clear();
        foreach (var furnitureGroupEntryInRoom in filteredEntries)
        {
            var furnitureGroup = new ZFurnitureGroupData(this, furnitureGroupEntryInRoom.Id);
            m_furnitureGroups.Add(furnitureGroup);

            // Every configured group is still added; only the unlocking stops. Example:
            // InDesignFurGroup 2 with A (pre 0), B (pre A), C (pre 0) unlocks A and B and leaves C
            // locked.
            if (numUnlocked >= numInitialLock)
            {
                continue;
            }

            if (!unlockedIds.Contains(furnitureGroupEntryInRoom.PreFurGroup))
            {
                continue;
            }

            // Passes false, so no change notification is sent while the room is being built.
            furnitureGroup.unlock(false);
            unlockedIds.Add(furnitureGroupEntryInRoom.Id);
            ++numUnlocked;
        }
    }

    public void tryUnlockFurnitureGroup(bool needNotifyDataChange)
    {
        if (entry == null)
        {
            return;
        }

        var numInDesignFurGroup = entry.InDesignFurGroup;
        // Groups already showing an icon count against the InDesignFurGroup limit, so nothing is
        // unlocked once that many are visible.
        var numCurIconShowingFurGroup = iconShowingFurnitureGroups.Count;
        if (numCurIconShowingFurGroup >= numInDesignFurGroup)
        {
            return;
        }

        foreach (ZFurnitureGroupData furnitureGroup in m_furnitureGroups)
        {
            if (!canFurnitureGroupBeUnlocked(furnitureGroup))
            {
                continue;
            }

            furnitureGroup.unlock(needNotifyDataChange);
            // The count rises on every unlock, whatever the group's ShowType, and the loop stops
            // as soon as the limit is reached.
            ++numCurIconShowingFurGroup;
            if (numCurIconShowingFurGroup >= numInDesignFurGroup)
            {
                break;
            }
        }
    }
    
    public bool IsBeautyEnough
    {
        // Needs a configured room entry; true once beautyValue reaches the room's BeautyNextRoom
        // threshold.
        get { return beautyValue >= entry.BeautyNextRoom; }
    }

    bool IsLevelEnough
    {
        get
        {
            ZUserData data = m_houseData.ownedHousesData.UserData;
            ZTableRoom.Entry roomEntry = entry;
            // Missing user data or a missing room entry counts as not enough.
            if (data == null || roomEntry == null)
            {
                return false;
            }
            return data.GetLevel() >= roomEntry.LevelNextRoom;
        }
    }

    public bool IsBeautyEnoughAndNotLevelEnough
    {
        get { return IsBeautyEnough && !IsLevelEnough; }
    }

    public void tryUnlockNextRoom()
    {
        // Asks the house to unlock a room only when the next room is still locked and both the
        // beauty and level thresholds are met.
        if (!m_houseData.ownedHousesData.isNextRoomUnlocked() && IsBeautyEnough && IsLevelEnough)
        {
            m_houseData.tryUnlockRoom();
        }
    }

    public void tryMarkDecorated(bool isNotifyDataChange)
    {
        // Once set, the flag is never cleared here, so later calls return at once.
        if (m_decorated)
        {
            return;
        }

        m_decorated = true;

        foreach (ZFurnitureGroupData furnitureGroup in m_furnitureGroups)
        {
            // Any group that is not decorated, or is decorated with an invalid show selection,
            // keeps the room undecorated; a room with no groups is marked decorated.
            if (!furnitureGroup.decorated || furnitureGroup.selectShowIdInvalid)
            {
                m_decorated = false;
                break;
            }
        }

        if (m_decorated)
        {
            // Notifications go out only on the call that first sets the flag, and only when the
            // caller asks for them.
            if (isNotifyDataChange)
            {
                notifyDataChange();
                notifyRoomDecoratedMark(this);
            }
        }
    }

    public ZFurnitureGroupData getFurnitureGroup(int furnitureGroupId)
    {
        return m_furnitureGroups.Find(furnitureGroup => furnitureGroup.id == furnitureGroupId);
    }

    #region IJsonUserData implement

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.SetField(KEY_ROOM_ID, m_roomId);
        json.SetField(KEY_DECORATED, m_decorated);

        JSONObject fgsJson = new JSONObject(JSONObject.Type.ARRAY);
        foreach (ZFurnitureGroupData furnitureGroup in m_furnitureGroups)
        {
            fgsJson.Add(furnitureGroup.ToJson());
        }
        json.SetField(KEY_FURNITURE_GROUPS, fgsJson);

        return json;
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }

        json.GetField(ref m_roomId, KEY_ROOM_ID);
        json.GetField(ref m_decorated, KEY_DECORATED);

        JSONObject furnitureGroupsJson = json[KEY_FURNITURE_GROUPS];
        // The saved group list replaces the current one only when the field is an array.
        if (furnitureGroupsJson.IsArray)
        {
            m_furnitureGroups.Clear();
            for (int i = 0; i < furnitureGroupsJson.Count; ++i)
            {
                JSONObject furnitureGroupJson = furnitureGroupsJson[i];
                ZFurnitureGroupData furnitureGroup = new ZFurnitureGroupData(this);
                furnitureGroup.FromJson(furnitureGroupJson);
                m_furnitureGroups.Add(furnitureGroup);
            }
        }

        // After loading, the list is reconciled with the table and the decorated flag is
        // re-checked without notifications; any exception is written to the console and rethrown.
        try
        {
            addNewConfiguredFurnitureGroups();
            tryMarkDecorated(false);
        }
        catch(Exception e)
        {
            Console.WriteLine(e);
            throw;
        }
    }

    #endregion

    #region event notify

    public void notifyDataChange()
    {
        m_houseData.notifyDataChange();
    }

    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        m_houseData.notifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    public void notifyCurRoomBeautyChanged(ZFurnitureGroupData theOperatedFurnitureGroupData)
    {
        // Stored before forwarding so that handlers of the beauty change can read
        // operatedFurnitureGroupData.
        m_operatedFurnitureGroupData = theOperatedFurnitureGroupData;
        m_houseData.notifyCurRoomBeautyChanged();
    }

    public void notifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        m_houseData.notifyObtainFurnitureGroup(furnitureGroupId, isSpecial);
    }

    public void notifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        m_houseData.notifyObtainFurniture(furnitureId, isSpecial);
    }

    public void notifyRoomDecoratedMark(ZRoomData roomData)
    {
        m_houseData.notifyRoomDecoratedMark(roomData);
    }

    #endregion

    void iterateFurnitureGroups(Action<ZFurnitureGroupData> visitor)
    {
        if (visitor == null)
        {
            return;
        }

        foreach (ZFurnitureGroupData furnitureGroupData in m_furnitureGroups)
        {
            visitor(furnitureGroupData);
        }
    }

    /// <summary>
    /// add new configured furniture groups from config
    /// to be called when loading the house data to the game
    /// </summary>
    void addNewConfiguredFurnitureGroups()
    {
        if (m_roomId == INVALID_ROOM_ID)
        {
            return;
        }

        if (entry == null)
        {
            return;
        }

        var entries = ZTableManager.Instance.GetFurnitureGroup().entries;
        var filteredEntries = new List<ZTableFurnitureGroup.Entry>();
        foreach (var entry in entries)
        {
            if (entry.RoomId == m_roomId)
            {
                filteredEntries.Add(entry);
            }
        }

        // sort entries by order
        filteredEntries.Sort((lhs, rhs) => lhs.Order - rhs.Order);

        // Rebuilds the list in table order. Saved groups are kept by id, missing ones are created
        // fresh, and saved groups no longer configured for this room are dropped.
        List<ZFurnitureGroupData> newFurnitureGroups = new List<ZFurnitureGroupData>();
        foreach (ZTableFurnitureGroup.Entry furnitureGroupEntryInRoom in filteredEntries)
        {
            ZFurnitureGroupData furnitureGroup = m_furnitureGroups.Find(aFurnitureGroup => aFurnitureGroup.id == furnitureGroupEntryInRoom.Id);
            if (furnitureGroup == null)
            {
                furnitureGroup = new ZFurnitureGroupData(this, furnitureGroupEntryInRoom.Id);
            }

            newFurnitureGroups.Add(furnitureGroup);
        }

        m_furnitureGroups.Clear();
        m_furnitureGroups.AddRange(newFurnitureGroups);

        // Groups that were just added may now be unlockable, so the unlock pass runs, without
        // notifications.
        tryUnlockFurnitureGroup(false);
    }

    bool canFurnitureGroupBeUnlocked(ZFurnitureGroupData furnitureGroup)
    {
        if (!furnitureGroup.locked)
        {
            return false;
        }

        // A PreFurGroup of 0 means no prerequisite. Otherwise the prerequisite must be present in
        // this room and decorated with a valid show selection.
        int preFurnitureGroupId = furnitureGroup.entry.PreFurGroup;
        if (preFurnitureGroupId == 0)
        {
            return true;
        }

        ZFurnitureGroupData preFurnitureGroup = getFurnitureGroup(preFurnitureGroupId);
        if (preFurnitureGroup == null)
        {
            return false;
        }

        return preFurnitureGroup.decorated && !preFurnitureGroup.selectShowIdInvalid;
    }

    public ZFurnitureGroupData GetFurGroupDataById(int furGroupId)
    {
        foreach (var fqData in m_furnitureGroups)
        {
            // Matches on the group's table entry Id, whereas getFurnitureGroup matches on the
            // group's id property.
            if (fqData.entry.Id == furGroupId)
            {
                return fqData;
            }
        }

        return null;
    }
}
