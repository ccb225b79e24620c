namespace SocialProps
{
    /// <summary>
    /// The signed-in player's social profile; an empty one until one is known.
    /// </summary>
    public class UserInfo : FennoDorEventBase<UserInfo>
    {
        public ZSocial.UserInfo info;

        public static UserInfo Create(ZSocial.UserInfo info)
        {
            UserInfo evt = UserInfo.Create();
            evt.info = info;
            return evt;
        }
    }
}
