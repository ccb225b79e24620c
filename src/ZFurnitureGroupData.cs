/*
 * Tracks one furniture group inside a room: its lock state, which decoration option is shown, and
 * which options it holds. Options are 1-based selectShowIds that map to index id-1 of the table
 * entry's SelectShow list. Ownership recorded on the house (ownedHousesData) overrides the local
 * state, so an owned group always reads as decorated. State changes flow out through the ZRoomData
 * notify methods, and decorateWith asks the room to unlock further rooms and groups. ToJson and
 * FromJson persist the state, the current option and the owned option ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZFurnitureGroupData : IJsonUserData
{
    const string KEY_FURNITURE_GROUP_ID = "furnitureGroupId";
    const string KEY_STATE = "state";
    const string KEY_SELECT_SHOW_ID = "selectShowId";
    const string KEY_OWNED_SELECT_SHOW_IDS = "ownedSelectShowIds";

    const int INVALID_FURNITURE_GROUP_ID = -1;
    const int INVALID_SELECT_SHOW_ID = -1;

    enum State { locked, unlocked, decorated }
    /// <summary>
    /// Local progression, which runs locked → unlocked (unlock) → decorated (private decorate); the
    /// public locked/unlocked/decorated properties also fold in house-level ownership.
    /// </summary>
    State m_state;

    int m_furnitureGroupId = INVALID_FURNITURE_GROUP_ID;
    /// <summary>
    /// Source of the house-level ownership checks and the target of every notify call.
    /// </summary>
    ZRoomData m_roomData;

    int m_selectShowId = INVALID_SELECT_SHOW_ID;
    /// <summary>
    /// Options this group has acquired; a HashSet, so adding the same id twice keeps one copy.
    /// </summary>
    HashSet<int> m_ownedSelectShowIds = new HashSet<int>();

    /// <summary>
    /// Only set by decorateWith and not written by ToJson, so after loading it stays -1 and
    /// previousFurnitureEntry returns null.
    /// </summary>
    int m_previousSelectShowId = INVALID_SELECT_SHOW_ID;

    public ZFurnitureGroupData(ZRoomData roomData, int furnitureGroupId)
    {
        m_roomData = roomData;
        m_furnitureGroupId = furnitureGroupId;
    }

    /// <summary>
    /// Leaves the id at -1 until FromJson reads KEY_FURNITURE_GROUP_ID.
    /// </summary>
    public ZFurnitureGroupData(ZRoomData roomData)
    {
        m_roomData = roomData;
    }

    public int id { get { return m_furnitureGroupId; } }

    public ZRoomData roomData { get { return m_roomData; } }

    public ZTableFurnitureGroup.Entry entry
    {
        get
        {
            return ZTableManager.Instance.GetFurnitureGroupByID(m_furnitureGroupId);
        }
    }

    public ZTableFurniture.Entry decoratedFurnitureEntry
    {
        get
        {
            if (!decorated)
            {
                return null;
            }

            return getDecoratedFurnitureEntry(m_selectShowId);
        }
    }

    public ZTableFurniture.Entry previousFurnitureEntry
    {
        get
        {
            return getDecoratedFurnitureEntry(m_previousSelectShowId);
        }
    }

    /// <summary>
    /// When the house owns the group, locked and unlocked are both false and decorated is true,
    /// whatever m_state holds.
    /// </summary>
    public bool locked { get { return !owned && m_state == State.locked; } }
    public bool unlocked { get { return !owned && m_state == State.unlocked; } }
    public bool decorated { get { return m_state == State.decorated || owned; } }

    public int selectShowId { get { return m_selectShowId; } }
    public bool selectShowIdInvalid { get { return (m_selectShowId == INVALID_SELECT_SHOW_ID); } }
    /// <summary>
    /// The icon shows while the group is unlocked, or decorated with no option chosen yet.
    /// </summary>
    public bool iconShowing { get { return unlocked || (decorated && selectShowIdInvalid); } }

    public List<int> availableSelectShowIds
    {
        get
        {
            List<int> ret = new List<int>();

            var curEntry = entry;
            if (curEntry == null)
            {
                return ret;
            }

            // Only slots with a positive furniture id count. For example, SelectShow values [0,
            // 12, 15] give ids [2, 3].
            for (var i = 0; i < curEntry._SelectShowCount; i++)
            {
                if (curEntry.GetSelectShowByIndex(i) > 0)
                {
                    ret.Add(i + 1); // selectShowId starts with 1
                }
            }

            return ret;
        }
    }

    public int beautyValueDelta
    {
        get
        {
            ZTableFurniture.Entry previousEntry = previousFurnitureEntry;
            ZTableFurniture.Entry curEntry = decoratedFurnitureEntry;
            // A missing entry counts as 0. On a first choice the previous id is -1, so the delta
            // equals the new option's beauty; from 10 to 25 it gives 15.
            int previousBeauty = previousEntry != null ? previousEntry.Beauty : 0;
            int curBeauty = curEntry != null ? curEntry.Beauty : 0;
            int ret = curBeauty - previousBeauty;

            return ret;
        }
    }

    public int beautyValue
    {
        get
        {
            // Takes the highest beauty over all owned options, not the sum.
            int ret = 0;

            // count beauty from decorated furniture
            foreach (var selectShowId in m_ownedSelectShowIds)
            {
                ZTableFurniture.Entry entry = getDecoratedFurnitureEntry(selectShowId);
                ret = Math.Max(ret, entry != null ? entry.Beauty : 0);
            }

            // count beauty from owned furniture
            for (var i = 0; i < entry._SelectShowCount; i++)
            {
                if (entry.GetSelectShowByIndex(i) > 0
                    && m_roomData.houseData.ownedHousesData.ownedFurniture(
                        entry.GetSelectShowByIndex(i)))
                {
                    ZTableFurniture.Entry furnitureEntry =
                        ZTableManager.Instance.GetFurnitureByID(entry.GetSelectShowByIndex(i));

                    ret = Math.Max(ret, furnitureEntry != null ? furnitureEntry.Beauty : 0);
                }
            }

            return ret;
        }
    }

    public bool ownedAFurniture
    {
        get
        {
            List<int> availableSelectShowIds = this.availableSelectShowIds;
            foreach (var selectShowId in availableSelectShowIds)
            {
                ZTableFurniture.Entry furnitureEntry = getDecoratedFurnitureEntry(selectShowId);
                // Each available option's furniture is checked against house ownership; the first
                // hit returns true.
                if (roomData.houseData.ownedHousesData.ownedFurniture(furnitureEntry))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public bool visible
    {
        get
        {
            // ShowType 0 is always shown, 1 only once the group or any of its furniture is owned,
            // and any other value is hidden.
            return entry.ShowType == 0 
                || (entry.ShowType == 1 && (owned || ownedAFurniture));
        }
    }

    bool owned
    {
        get
        {
            return roomData.houseData.ownedHousesData.ownedFurnitureGroup(entry);
        }
    }

    public void unlock(bool needNotifyDataChange)
    {
        // Only acts from locked; otherwise nothing changes and no notification is sent.
        if (m_state == State.locked)
        {
            m_state = State.unlocked;

            if (needNotifyDataChange)
            {
                notifyDataChange();
                notifyUnlockAFurnitureGroup(this);
            }
        }
    }

    public void decorate()
    {
        // The obtain-group notification below is sent after this call whether or not the state
        // moved from unlocked to decorated.
        decorate(true);

        notifyObtainFurnitureGroup();
    }

    public void decorateWith(int selectShowId)
    {
        if (!decorated)
        {
            return;
        }

        bool needTryUnlockNextFurnitureGroup = false;
        // Acts only for an available id that differs from the current one, so picking the current
        // option again changes nothing.
        if (availableSelectShowIds.Contains(selectShowId)
            && m_selectShowId != selectShowId)
        {
            // True only for the first choice after decoration; it triggers tryUnlockFurnitureGroup
            // below.
            needTryUnlockNextFurnitureGroup = m_selectShowId == INVALID_SELECT_SHOW_ID;

            // The previous id is stored before the overwrite so that beautyValueDelta, read by
            // beauty-change listeners, compares old and new.
            m_previousSelectShowId = m_selectShowId;
            m_selectShowId = selectShowId;
            addOwnedSelectShowId(selectShowId);

            m_roomData.tryMarkDecorated(true);
            m_roomData.tryUnlockNextRoom();

            notifyDataChange();
            notifyCurRoomBeautyChanged();
        }

        if (needTryUnlockNextFurnitureGroup)
        {
            m_roomData.tryUnlockFurnitureGroup(true);
        }
    }

    public bool hasOwnedSelectShowId(int selectShowId)
    {
        ZTableFurniture.Entry furnitureEntry = getDecoratedFurnitureEntry(selectShowId);
        // An option counts as held if it is recorded here or if its furniture is owned at house
        // level.
        return m_ownedSelectShowIds.Contains(selectShowId)
            || m_roomData.houseData.ownedHousesData.ownedFurniture(furnitureEntry);
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        json.SetField(KEY_FURNITURE_GROUP_ID, m_furnitureGroupId);
        // The state is saved as the enum name, which FromJson parses back.
        json.SetField(KEY_STATE, m_state.ToString());
        json.SetField(KEY_SELECT_SHOW_ID, m_selectShowId);

        var ownedSelectShowIds = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var selectShowId in m_ownedSelectShowIds)
        {
            ownedSelectShowIds.Add(selectShowId);
        }
        json.SetField(KEY_OWNED_SELECT_SHOW_IDS, ownedSelectShowIds);

        return json;
    }

    public void FromJson(JSONObject json)
    {
        // A null json leaves every field as it was.
        if (json == null)
        {
            return;
        }

        // GetField with ref keeps the current value when a key is absent, and this holds for each
        // field read below.
        json.GetField(ref m_furnitureGroupId, KEY_FURNITURE_GROUP_ID);

        string StateString;
        {
            State temp = State.locked;
            // Defaults the string to "locked" so a missing key parses to State.locked.
            StateString = temp.ToString();
        }

        json.GetField(ref StateString, KEY_STATE);
        try
        {
            m_state = (State)Enum.Parse(typeof(State), StateString);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // An unrecognized state name is logged and treated as locked.
            m_state = State.locked;
        }

        json.GetField(ref m_selectShowId, KEY_SELECT_SHOW_ID);

        {
            var jsonObject = json.GetField(KEY_OWNED_SELECT_SHOW_IDS);
            if (jsonObject != null && jsonObject.IsArray)
            {
                // Cleared only when the key holds an array; elements that fail to parse are logged
                // and skipped.
                m_ownedSelectShowIds.Clear();
                for (var i = 0; i < jsonObject.Count; i++)
                {
                    try
                    {
                        m_ownedSelectShowIds.Add(int.Parse(jsonObject[i].ToString()));
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        if (decorated)
        {
            // Loading applies the free options again without notifications, so data saved before
            // they existed still gets them.
            addFreeSelectShowIds(false);
        }
    }

    public void notifyDataChange()
    {
        m_roomData.notifyDataChange();
    }

    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        m_roomData.notifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    public void notifyCurRoomBeautyChanged()
    {
        m_roomData.notifyCurRoomBeautyChanged(this);
    }

    public void notifyObtainFurnitureGroup()
    {
        m_roomData.notifyObtainFurnitureGroup(m_furnitureGroupId, false);
    }

    public void notifyObtainFurniture(int furnitureId)
    {
        m_roomData.notifyObtainFurniture(furnitureId, false);
    }

    public ZTableFurniture.Entry getDecoratedFurnitureEntry(int selectShowId)
    {
        if (!availableSelectShowIds.Contains(selectShowId))
        {
            return null; 
        }

        if (entry == null)
        {
            return null;
        }

        // Shifts the 1-based id back to a 0-based index; the check above already rejects -1 and
        // empty slots.
        int furnitureId = entry.GetSelectShowByIndex(selectShowId - 1); // selectShowId starts with 1
        return ZTableManager.Instance.GetFurnitureByID(furnitureId);
    }

    private void addFreeSelectShowIds(bool needNotifyDataChange)
    {
        var curEntry = entry;
        if (curEntry == null)
        {
            return;
        }

        bool isAdd = false;
        var availableSelectShowIds = this.availableSelectShowIds;
        for (var i = 0;
            i < curEntry._ShowPriceNumCount;
            i++)
        {
            if (!availableSelectShowIds.Contains(i + 1))
            {
                continue;
            }

            // Only options that cost 0 and have the Iron or Silver cost type are granted
            // automatically.
            if (curEntry.GetShowPriceNumByIndex(i) == 0)
            {
                var need = new List<int>();
                need.Add(ZSellHelper.CostType_Iron);
                need.Add(ZSellHelper.CostType_Silver);

                if (need.Contains(curEntry.GetShowPriceTypeByIndex(i)))
                {
                    // Because the price is 0, addOwnedSelectShowId sends no obtain-furniture
                    // notification for these.
                    addOwnedSelectShowId(i + 1); // selectShowId starts with 1
                    isAdd = true;
                }
            }
        }

        // A data-change notification is sent only when asked for and only if at least one option
        // was added.
        if (needNotifyDataChange)
        {
            if (isAdd)
            {
                notifyDataChange();
            }
        }
    }

    void decorate(bool needNotifyDataChange)
    {
        // Needs the unlocked state; locked groups and groups the house already owns are skipped.
        if (unlocked)
        {
            m_state = State.decorated;

            addFreeSelectShowIds(needNotifyDataChange);

			if (needNotifyDataChange)
			{
				notifyDataChange();
			}
        }
    }

    void addOwnedSelectShowId(int selectShowId)
    {
        if (!availableSelectShowIds.Contains(selectShowId))
        {
            return;
        }

        m_ownedSelectShowIds.Add(selectShowId);

        // Only paid options (price above 0) raise an obtain-furniture notification, and only when
        // their furniture entry resolves.
        if (entry.GetShowPriceNumByIndex(selectShowId - 1) > 0)
        {
            var furnitureEntry = getDecoratedFurnitureEntry(selectShowId);
            if (furnitureEntry != null)
            {
                notifyObtainFurniture(furnitureEntry.Id);
            }
        }
    }
}
