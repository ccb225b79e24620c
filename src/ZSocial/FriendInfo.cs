/*
 * Adds the game server's view of a social friend to the base friend and round-trips both through
 * one JSON object. toJson takes the object the base builds and adds six game keys to it. fromJson
 * lets the base read first and then reads those six keys. A key missing from the json leaves that
 * field's current value, for example -1 for level on a new FriendInfo.
 */
namespace ZSocial {
    /// <summary>
    /// A social friend plus what the game server knows of them. Negative numbers mean not known
    /// yet; shouldSendMeHeart marks a heart waiting for the friend's game user id and is not
    /// saved.
    /// </summary>
    public class FriendInfo : FriendInfoBase {
        private const string KEY_GAME_USER_ID = "gameUserId";
        private const string KEY_GAME_USER_NAME = "gameUserName";
        private const string KEY_LEVEL = "level";
        private const string KEY_NEWEST_HOUSE_ID = "newestHouseId";
        private const string KEY_NEWEST_ROOM_ID = "newestRoomId";
        private const string KEY_NEWEST_ROOM_BEAUTY_VALUE = "newestRoomBeautyValue";

        public string gameUserId;
        public string gameUserName;
        public int level = -1;
        public int newestHouseId = -1;
        public int newestRoomId = -1;
        public int newestRoomBeautyValue = -1;

        public FriendInfo(string theId, string theName, string thePicture) : base(theId, theName, thePicture) {
        }

        public bool shouldSendMeHeart { get; set; }

        public override JSONObject toJson() {
            // Writing into the base's object keeps base and game fields in one flat JSON object,
            // so Friends.save stores a single object per friend.
            var json = base.toJson();
            json.SetField(KEY_GAME_USER_ID, gameUserId);
            json.SetField(KEY_GAME_USER_NAME, gameUserName);
            json.SetField(KEY_LEVEL, level);
            json.SetField(KEY_NEWEST_HOUSE_ID, newestHouseId);
            json.SetField(KEY_NEWEST_ROOM_ID, newestRoomId);
            json.SetField(KEY_NEWEST_ROOM_BEAUTY_VALUE, newestRoomBeautyValue);
            return json;
        }

        public override void fromJson(JSONObject json) {
            base.fromJson(json);
            // The base read runs before this check, so base.fromJson also receives a null json.
            if (json == null) {
                return;
            }

            json.GetField(ref gameUserId, KEY_GAME_USER_ID);
            json.GetField(ref gameUserName, KEY_GAME_USER_NAME);
            json.GetField(ref level, KEY_LEVEL);
            json.GetField(ref newestHouseId, KEY_NEWEST_HOUSE_ID);
            json.GetField(ref newestRoomId, KEY_NEWEST_ROOM_ID);
            json.GetField(ref newestRoomBeautyValue, KEY_NEWEST_ROOM_BEAUTY_VALUE);
        }
    }
}
