namespace ZSocial {
    /// <summary>
    /// The signed-in player's own social profile, as the social SDK reports it.
    /// </summary>
    public class UserInfo {
        public UserInfo() {
        }

        public string id { get; set; }

        public string name { get; set; }

        public string picture { get; set; }

        public string email { get; set; }

        public string gender { get; set; }

        public string link { get; set; }

        public string locale { get; set; }

        public string GetLimitedLengthName(int maxLen) {
            return ZSocialLogicBase.GetNameDescription(name, maxLen);
        }
    }
}
