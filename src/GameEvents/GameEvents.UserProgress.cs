/*
 * Declares progress and account events in the same FennoDorEventBase pattern, where a static
 * Create fills an instance from the base's parameterless Create(). They cover server data
 * readiness, furniture gains and swaps, room and house unlocks, social login, share results, level
 * end and profile exceptions. The unlock and furniture-change events hold both the new and the
 * previous object, so one event is enough to compare before and after.
 */
namespace GameEvents
{
    /// <summary>
    /// Only a success flag is carried; a failed load still raises this event, with success false.
    /// </summary>
    public class UserDataStableFromServer : FennoDorEventBase<UserDataStableFromServer>
    {
        public bool success;

        public static UserDataStableFromServer Create(bool success)
        {
            var e = Create();
            e.success = success;

            return e;
        }
    }

    /// <summary>
    /// The group and single furniture events share the isSpecial flag but differ in which id they
    /// carry.
    /// </summary>
    public class ObtainFurnitureGroup : FennoDorEventBase<ObtainFurnitureGroup>
    {
        public int furnitureGroupId;
        public bool isSpecial;

        public static ObtainFurnitureGroup Create(int furnitureGroupId, bool isSpecial)
        {
            var e = Create();
            e.furnitureGroupId = furnitureGroupId;
            e.isSpecial = isSpecial;

            return e;
        }
    }

    public class ObtainFurniture : FennoDorEventBase<ObtainFurniture>
    {
        public int furnitureId;
        public bool isSpecial;

        public static ObtainFurniture Create(int furnitureId, bool isSpecial)
        {
            var e = Create();
            e.furnitureId = furnitureId;
            e.isSpecial = isSpecial;
            return e;
        }
    }

    /// <summary>
    /// Holds the replaced and the new table entries together with the room's beauty total after the
    /// swap.
    /// </summary>
    public class ZGH_ChangeFurniture : FennoDorEventBase<ZGH_ChangeFurniture>
    {
        public ZTableFurniture.Entry previousFurnitureEntry;
        public ZTableFurniture.Entry currentFurnitureEntry;
        public int currentRoomBeauty;

        public ZGH_ChangeFurniture()
        {
        }

        /// <summary>
        /// The currentBeauty argument is stored in currentRoomBeauty.
        /// </summary>
        public static ZGH_ChangeFurniture Create(ZTableFurniture.Entry previousFurnitureEntry,
            ZTableFurniture.Entry currentFurnitureEntry, int currentBeauty)
        {
            var e = Create();
            e.previousFurnitureEntry = previousFurnitureEntry;
            e.currentFurnitureEntry = currentFurnitureEntry;
            e.currentRoomBeauty = currentBeauty;
            return e;
        }
    }

    /// <summary>
    /// Both room references are stored as passed, so handlers can compare the newly unlocked room
    /// with the one before it.
    /// </summary>
    public class NewRoomUnlocked : FennoDorEventBase<NewRoomUnlocked>
    {
        public ZRoomData roomData;
        public ZRoomData previousRoomData;

        public static NewRoomUnlocked Create(ZRoomData roomData, ZRoomData previousRoomData)
        {
            var e = Create();
            e.roomData = roomData;
            e.previousRoomData = previousRoomData;
            return e;
        }
    }

    /// <summary>
    /// Mirrors NewRoomUnlocked at house level with a new and a previous ZHouseData.
    /// </summary>
    public class NewHouseUnlocked : FennoDorEventBase<NewHouseUnlocked>
    {
        public ZHouseData houseData;
        public ZHouseData previousHouseData;

        public static NewHouseUnlocked Create(ZHouseData houseData, ZHouseData previousHouseData)
        {
            var e = Create();
            e.houseData = houseData;
            e.previousHouseData = previousHouseData;
            return e;
        }
    }

    /// <summary>
    /// All four login values are kept as strings exactly as given, including the platform token.
    /// </summary>
    public class SocialLoggedIn : FennoDorEventBase<SocialLoggedIn>
    {
        public string platform;
        public string platformToken;
        public string slot;
        public string fbId;

        public static SocialLoggedIn Create(string platform, string platformToken, string slot, string fbId)
        {
            var e = Create();
            e.platform = platform;
            e.platformToken = platformToken;
            e.slot = slot;
            e.fbId = fbId;

            return e;
        }
    }

    /// <summary>
    /// The message string is stored whether or not success is true.
    /// </summary>
    public class ShareCompleted : FennoDorEventBase<ShareCompleted>
    {
        public string id;
        public bool success;
        public string msg;

        public static ShareCompleted Create(string id, bool success, string msg)
        {
            var e = Create();
            e.id = id;
            e.success = success;
            e.msg = msg;

            return e;
        }
    }

    /// <summary>
    /// Carries only the level number at which a level ended.
    /// </summary>
    public class ZGF_EndLevel : FennoDorEventBase<ZGF_EndLevel>
    {
        public int level;

        public static ZGF_EndLevel Create(int level)
        {
            var e = Create();
            e.level = level;

            return e;
        }
    }

    /// <summary>
    /// isLocal separates local from remote profiles, and profileSnap holds the profile as a string.
    /// </summary>
    public class UserProfileExceptionGot : FennoDorEventBase<UserProfileExceptionGot>
    {
        public bool isLocal;
        public string profileSnap;

        public static UserProfileExceptionGot Create(bool isLocal,
            string profileSnap)
        {
            var e = Create();
            e.isLocal = isLocal;
            e.profileSnap = profileSnap;

            return e;
        }
    }
}
