/*
 * An event that carries the friends to send hearts to. Create gets an instance from the base
 * class's Create and sets its friend list.
 */
using System.Collections.Generic;

namespace GameEvents
{
    public class SendHeartToFriend : FennoDorEventBase<SendHeartToFriend>
    {
        public List<ZSocial.FriendInfo> friends;

        public static SendHeartToFriend Create(List<ZSocial.FriendInfo> friends)
        {
            var evt = Create();
            evt.friends = friends;
            return evt;
        }
    }
}
