using System.Collections.Generic;

namespace SocialProps
{
    /// <summary>
    /// The friend list, as a property of the social logic.
    /// </summary>
    public class Friends : FennoDorEventBase<Friends>
    {
        public List<ZSocial.FriendInfo> friends;

        public static Friends Create(List<ZSocial.FriendInfo> friends)
        {
            Friends evt = Friends.Create();
            evt.friends = friends;
            return evt;
        }
    }
}
