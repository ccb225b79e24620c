/*
 * Event that carries one ZSocial FriendInfo for updating serialized friends; Create sets it on an
 * instance from the base Create().
 */
using ZSocial;

namespace GameEvents
{
    public class ZGS_UpdateSerializedFriends : FennoDorEventBase<ZGS_UpdateSerializedFriends>
    {
        public FriendInfo friendInfo;
        public static ZGS_UpdateSerializedFriends Create(FriendInfo friendInfo)
        {
            ZGS_UpdateSerializedFriends gameEvent = Create();
            gameEvent.friendInfo = friendInfo;
            return gameEvent;
        }
    }
}
