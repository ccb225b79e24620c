using System.Collections.Generic;
using UnityEngine;

namespace ZSocial {
    /// <summary>
    /// A friend list. A serialized list is kept in PlayerPrefs: load reads it back and every
    /// change writes it. fetched says the list has been filled with game data since the last
    /// clearFetched.
    /// </summary>
    public class Friends {
        private const string KEY_FRIENDS = "zsocial.friends";

        private bool _serialized;
        private List<FriendInfo> _friends = new List<FriendInfo>();
        private bool _fetched;

        public Friends(bool serialized) {
            _serialized = serialized;
        }

        public List<FriendInfo> friends {
            get { return _friends; }
        }

        public bool fetched {
            get { return _fetched; }
        }

        public void load() {
            if (!_serialized) {
                return;
            }

            _friends = new List<FriendInfo>();
            if (!PlayerPrefs.HasKey(KEY_FRIENDS)) {
                return;
            }

            JSONObject root = JSONObject.Create(PlayerPrefs.GetString(KEY_FRIENDS));
            if (root == null || !root.IsArray) {
                return;
            }
            for (int i = 0; i < root.Count; i++) {
                var friend = new FriendInfo(null, null, null);
                friend.fromJson(root[i]);
                _friends.Add(friend);
            }
        }

        public void fetch() {
            _fetched = true;
        }

        public void clearFetched() {
            _fetched = false;
        }

        /// <summary>
        /// Takes the other list's friends as they are (same objects), so a flag set on a friend
        /// through one list is seen through the other.
        /// </summary>
        public void copyFrom(Friends other) {
            _friends = new List<FriendInfo>(other._friends);
            _fetched = other._fetched;
            save();
        }

        public void populateFriends(List<FriendInfo> friends) {
            _friends = new List<FriendInfo>(friends);
            save();
        }

        /// <summary>
        /// Replaces the friend with the same id; an unknown id is ignored.
        /// </summary>
        public void updateFriendInfo(FriendInfo friendInfo) {
            if (friendInfo == null) {
                return;
            }
            for (int i = 0; i < _friends.Count; i++) {
                if (_friends[i].id == friendInfo.id) {
                    _friends[i] = friendInfo;
                    save();
                    return;
                }
            }
        }

        public FriendInfo getFriend(string id) {
            if (string.IsNullOrEmpty(id)) {
                return null;
            }
            for (int i = 0; i < _friends.Count; i++) {
                if (_friends[i].id == id) {
                    return _friends[i];
                }
            }
            return null;
        }

        private void save() {
            if (!_serialized) {
                return;
            }

            JSONObject root = JSONObject.Create(JSONObject.Type.ARRAY);
            for (int i = 0; i < _friends.Count; i++) {
                root.Add(_friends[i].toJson());
            }
            PlayerPrefs.SetString(KEY_FRIENDS, root.ToString());
        }
    }
}
