/*
 * Holds one friend's id, name and picture, and converts them to and from a JSON object with the
 * keys id, name and picture.
 */
using System;

namespace ZSocial {
    public class FriendInfoBase {
        private const string KEY_ID = "id";
        private const string KEY_NAME = "name";
        private const string KEY_PICTURE = "picture";

        private string 		        _id;
        private string 		        _name;
        private string 		        _picture;

        public FriendInfoBase(string theId, string theName, string thePicture) {
            _id = theId;
            _name = theName;
            _picture = thePicture;
        }

        public string id {
            get { return _id; }
            set { 
                // A null assignment is ignored and the old id is kept; the same holds for picture,
                // but not for name.
                if (value != null) {
                    _id = value;
                }
            }
        }

        public string name {
            // The stored name is returned through ZSocialLogicBase.GetNameDescription with 15, so
            // the value read can differ from the value set. toJson writes the stored name instead.
            get {return ZSocialLogicBase.GetNameDescription(_name, 15); }
            set { _name = value; }
        }

        public string picture {
            get { return _picture; }
            set { 
                if (value != null) {
                    _picture = value;
                }
            }
        }

        public virtual JSONObject toJson() {
            var json = JSONObject.Create(JSONObject.Type.OBJECT);
            json.SetField(KEY_ID, _id);
            json.SetField(KEY_NAME, _name);
            json.SetField(KEY_PICTURE, _picture);

            return json;
        }

        /// <summary>
        /// A null object leaves every field as it was. Fields are read by ref straight into the
        /// backing fields, so the setters' null checks do not apply here.
        /// </summary>
        public virtual void fromJson(JSONObject json) {
            if (json == null) {
                return;
            }

            json.GetField(ref _id, KEY_ID);
            json.GetField(ref _name, KEY_NAME);
            json.GetField(ref _picture, KEY_PICTURE);
        }
    }
}
