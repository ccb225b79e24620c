/*
 * Two user-data events: one carries a callback that takes a bool answer about conflict processing,
 * the other a pause flag. Each factory fills an instance from the base Create.
 */
namespace GameEvents
{
    public class IsProcessingConflict : FennoDorEventBase<IsProcessingConflict>
    {
        public System.Action<bool> callback;

        /// <summary>
        /// The callback is stored as given; nothing here checks it for null.
        /// </summary>
        public static IsProcessingConflict Create(System.Action<bool> callback)
        {
            IsProcessingConflict evt = IsProcessingConflict.Create();
            evt.callback = callback;
            return evt;
        }
    }
    public class UserPauseNewRoomNotify : FennoDorEventBase<UserPauseNewRoomNotify>
    {
        public bool isPause;

        public static UserPauseNewRoomNotify Create(bool isPause)
        {
            UserPauseNewRoomNotify evt = UserPauseNewRoomNotify.Create();
            evt.isPause = isPause;
            return evt;
        }
    }
}
