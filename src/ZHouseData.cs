using System.Collections.Generic;
using System.Linq;
using GameEvents;

/// <summary>
/// A player-owned house: its table id, its unlocked rooms in unlock order, and which one is
/// current. All change notifications are forwarded to the owning ZOwnedHousesData.
/// </summary>
public class ZHouseData : IJsonUserData
{
    private const string KEY_HOUSE_ID = "houseId";
    private const string KEY_ROOMS = "rooms";
    private const string KEY_ROOM_INDEX = "roomIndex";

    private const int INVALID_ROOM_INDEX = -1;
    private const int INVALID_HOUSE_ID = -1;
    private const int FIRST_ROOM_INDEX = 0;

    private const int MAX_ROOM_NUMBER = 10;

    private int m_houseId = INVALID_HOUSE_ID;

    private List<ZRoomData> m_rooms = new List<ZRoomData>();
    private int m_roomIndex = INVALID_ROOM_INDEX;

    private ZOwnedHousesData m_ownedHousesData;


    public ZHouseData(ZOwnedHousesData ownedHousesData, int houseId)
    {
        this.m_ownedHousesData = ownedHousesData;
        this.m_houseId = houseId;
    }

    /// <summary>
    /// m_houseId stays at INVALID_HOUSE_ID until FromJson fills it.
    /// </summary>
    public ZHouseData(ZOwnedHousesData ownedHousesData)
    {
        this.m_ownedHousesData = ownedHousesData;
    }

    public int id
    {
        get
        {
            return m_houseId;
        }
    }

    public ZTableHouse.Entry entry
    {
        get
        {
            return ZTableManager.Instance.GetHouseByID(m_houseId);
        }
    }

    public ZOwnedHousesData ownedHousesData
    {
        get
        {
            return m_ownedHousesData;
        }
    }

    /// <summary>
    ///   <para>As "curRoom" is a highly likely used function caller, write a shortcut for it.</para>
    /// </summary>
    public ZRoomData currentRoom
    {
        get
        {
            // An index of -1 or one past the list end yields null rather than throwing.
            if(null == m_rooms
                || m_roomIndex < 0
                || m_roomIndex >= m_rooms.Count)
            {
                return null;
            }

            return m_rooms[m_roomIndex];
        }
    }

    /// <summary>
    /// Use this for functions like beauty value calculation. Less param is a bonus!
    /// </summary>
    public ZRoomData newestRoom
    {
        get
        {
            if(null == m_rooms
            || 0 == m_rooms.Count)
            {
                return null;
            }

            // addRoom only appends, so the last entry is the most recently unlocked room.
            return m_rooms[m_rooms.Count - 1];
        }
    }

    /// <summary>
    /// Sum over all unlocked rooms; 0 when there are none.
    /// </summary>
    public int beautyValue
    {
        get
        {
            int rtnBeauty = 0;
            foreach(ZRoomData room in m_rooms)
            {
                rtnBeauty += room.beautyValue;
            }


            return rtnBeauty;
        }
    }

    /// <summary>
    ///   <para>Try to unlock a new room if room in the house is not fully unlocked,
    /// or a new house if the house is fully unlocked..</para>
    /// </summary>
    public void tryUnlockRoom()
    {
        addRoom(true);
    }

	/// <summary>
	/// Matches on the table entry Id. Rooms whose entry cannot be resolved are skipped, never
	/// matched.
	/// </summary>
	public bool isRoomUnlocked(ZTableRoom.Entry roomEntry, out ZRoomData unlockedRoom)
	{
		bool result = false;
        unlockedRoom = null;

		if(null == roomEntry)
		{
			return result;
		}

		foreach(ZRoomData roomData in m_rooms)
		{
			if(null == roomData.entry)
			{
				continue;
			}

			if(roomData.entry.Id == roomEntry.Id)
			{
				result = true;
                unlockedRoom = roomData;
				break;
			}
		}
		return result;
	}

    /// <summary>
    ///   <para>Try to set a new current room. If the room is unlocked.</para>
    /// </summary>
    public bool setCurrentRoom(ZTableRoom.Entry roomEntry)
    {
        bool result = false;
        int i = 0;
        for(; i < m_rooms.Count; ++i)
        {
            ZRoomData room = m_rooms[i];
            if(null != room.entry && room.entry.Id == roomEntry.Id)
            {
                result = true;
                break;
            }
        }

        // Notifies only when the index actually moves.
        if(result && m_roomIndex != i)
        {
            m_roomIndex = i;
            notifyDataChange();
        }

        return result;
    }

    /// <summary>
    ///   <para>Reset the curr room's decoration data.</para>
    /// </summary>
    public void resetCurrentRoom()
    {
        //because room data has reference ,so don't use .Clear(), create new.
        m_rooms[m_roomIndex] = new ZRoomData(this, m_rooms[m_roomIndex].id);

        notifyDataChange();
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        json.SetField(KEY_HOUSE_ID, m_houseId);
        JSONObject roomsJson = new JSONObject(JSONObject.Type.ARRAY);
        foreach(ZRoomData roomData in m_rooms)
        {
            roomsJson.Add(roomData.ToJson());
        }

        json.SetField(KEY_ROOMS, roomsJson);
        json.SetField(KEY_ROOM_INDEX, m_roomIndex);

        return json;
    }

    public void FromJson(JSONObject json)
    {
        if(null == json)
        {
            return;
        }

        json.GetField(ref m_houseId, KEY_HOUSE_ID);

        var roomsJson = json[KEY_ROOMS];
        // Rooms are rebuilt only when the key holds an array; otherwise the existing list stays.
        if(roomsJson.IsArray)
        {
            m_rooms.Clear();
            for(int i = 0; i < roomsJson.Count; ++i)
            {
                var roomDataJson = roomsJson[i];
                ZRoomData newRoom = new ZRoomData(this);
                newRoom.FromJson(roomDataJson);
                m_rooms.Add(newRoom);
            }
        }

        json.GetField(ref m_roomIndex, KEY_ROOM_INDEX);


        // A saved index that points nowhere, or at a room without a table entry, falls back to the
        // first room.
        if(null == currentRoom
        || null == currentRoom.entry)
        {
            m_roomIndex = FIRST_ROOM_INDEX;
        }

        try
        {
            // An empty house gets its first room while loading, without a data-change notification.
            if(0 == m_rooms.Count)
            {
                m_roomIndex = INVALID_ROOM_INDEX;
                addRoom(false, entry.GetRoomByIndex(0));
            }

            // Correct any inadvertent or stupid error!
            correctRooms();
        }
        catch(System.Exception e)
        {
            System.Console.WriteLine(e);
            throw;
        }
    }

    public void notifyDataChange()
    {
        m_ownedHousesData.notifyDataChange();
    }

    /// <summary>
    /// call by its related house to notify the house to notify it was furnitureGroup
    /// was unlocked in some room
    /// </summary>
    public void notifyUnlockAFurnitureGroup(ZFurnitureGroupData furnitureGroupData)
    {
        m_ownedHousesData.notifyUnlockAFurnitureGroup(furnitureGroupData);
    }

    public void notifyCurRoomBeautyChanged()
    {
        m_ownedHousesData.notifyCurRoomBeautyChanged();
    }

    public void notifyNewRoomUnlocked(ZRoomData roomData)
    {
        m_ownedHousesData.notifyNewRoomUnlocked(roomData);
    }

    public void notifyObtainFurnitureGroup(int furnitureGroupId, bool isSpecial)
    {
        m_ownedHousesData.notifyObtainFurnitureGroup(furnitureGroupId, isSpecial);
    }

    public void notifyObtainFurniture(int furnitureId, bool isSpecial)
    {
        m_ownedHousesData.notifyObtainFurniture(furnitureId, isSpecial);
    }

    public void notifyRoomDecoratedMark(ZRoomData roomData)
    {
        m_ownedHousesData.notifyRoomDecoratedMark(roomData);
    }

    /// <summary>
    ///   <para>Try to unlock a new room if room in the house is not fully unlocked,
    /// or a new house if the house is fully unlocked..</para>
    /// </summary>
    public bool addRoom(bool needNotifyDataChange, int unlockRoomId = -1)
    {
        // -1 means the table's NextRoom of the current room, so a current room must exist.
        if(-1 == unlockRoomId)
        {
            unlockRoomId = currentRoom.entry.NextRoom;
        }

        var nextRoomEntry = ZTableManager.Instance.GetRoomByID(unlockRoomId);
        //Has new room to unlock.
        if(null != nextRoomEntry)
        {
            // The next room may belong to another house. In that case unlocking is handed to
            // tryUnlockHouse.
            var unlockHouseEntry = FennoDorTableTools.FindHouseForRoom(nextRoomEntry.Id);

            if(null != unlockHouseEntry)
            {
                if(unlockHouseEntry.Id == id)
                {
                    //if roomdata of this room exists, don't create new one; otherwise will cause room's decoration data lost.
                    ZRoomData roomData = m_ownedHousesData.getUnlockedRoom(nextRoomEntry);
                    if(null == roomData)
                    {
                        // Appended; the current room index changes only for a house's first
                        // room, which becomes its current one.
                        roomData = new ZRoomData(this, unlockRoomId);
						m_rooms.Add(roomData);
                        if(INVALID_ROOM_INDEX == m_roomIndex)
                        {
                            m_roomIndex = m_rooms.Count - 1;
                        }

                        if(needNotifyDataChange)
                        {
                            notifyDataChange();
                        }

						notifyNewRoomUnlocked(roomData);
                    }
                }
                //Create a new house.
                else
                {
                    m_ownedHousesData.tryUnlockHouse(unlockHouseEntry.Id, unlockRoomId);
                }

                // True whenever the room's house is found, even if the room already existed and
                // nothing was added.
                return true;
            }
        }

        // False when the room id is not in the table or no house owns it.
        return false;
    }

    /// <summary>
    ///   <para>In case of mistake, this function corrects rooms by removing duplicate room and then changing the index if nessesary.</para>
    /// </summary>
    private void correctRooms()
    {
        // Removes duplicate room ids, keeping the first occurrence, then points the index back at
        // the current room's id. Example: ids [3,5,3,7] with index 2 (id 3) become [3,5,7] with
        // index 0.
        var lastRoom = currentRoom;
        if(null == lastRoom)
        {
            return;
        }

        // Holds the current room's id, not its position.
        var lastRoomIndex = lastRoom.id;

        List<ZRoomData> corretedRooms = new List<ZRoomData>();

        foreach(var room in m_rooms)
        {
            var findInCorretedIndex = corretedRooms.FindIndex((aRoom) =>
            {
                return aRoom.id == room.id;
            });

            if(0 > findInCorretedIndex)
            {
                corretedRooms.Add(room);
            }
        }

        m_rooms.Clear();

        m_rooms.AddRange(corretedRooms);

        m_roomIndex = m_rooms.FindIndex((room) =>
        {
            return room.id == lastRoomIndex;
        });
    }

    /// <summary>
    /// Returns the first match in room order, or null when no room has the group.
    /// </summary>
    public ZFurnitureGroupData GetFurGroupDataById(int groupId)
    {
        foreach(var room in m_rooms)
        {
            var finGroup = room.GetFurGroupDataById(groupId);
            if(null != finGroup)
            {
                return finGroup;
            }
        }

        return null;
    }
}
