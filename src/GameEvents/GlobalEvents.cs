/*
 * Declares game events, each a subclass of the generic FennoDorEventBase. Each payload-carrying
 * class has a static Create that gets an instance from FennoDorEventBase<T>.Create, sets its
 * public fields from the arguments and returns it. The two debug events carry no data, so only
 * their type tells them apart.
 */
namespace GameEvents
{
    /* Change User Level */
    public class ChangeUserLevel : FennoDorEventBase<ChangeUserLevel>
    {
        /* Exterior Member */
        public int delta;
        public string slot;
        
        #region IZGameEvent Implement
        /// <summary>
        /// Callers should build the event with this method rather than new, so that it comes from
        /// the base Create before its fields are set.
        /// </summary>
        public static ChangeUserLevel Create(int delta, string slot)
        {
            ChangeUserLevel evt = FennoDorEventBase<ChangeUserLevel>.Create();

            // Fields are set after the base Create returns, so whatever the base hands back ends
            // up holding exactly these arguments.
            evt.delta = delta;
            evt.slot = slot;

            return evt;
        }
        #endregion
    }


    /* User Resource Notification */
    public class UserResNotify : FennoDorEventBase<UserResNotify>
    {
        #region Exterior Member
        public ZUserData.ItemType type;
        #endregion

        #region IZGameEvent Implement
        /// <summary>
        /// Carries only which item type changed, not a new amount.
        /// </summary>
        public static UserResNotify Create(ZUserData.ItemType type)
        {
            UserResNotify evt = FennoDorEventBase<UserResNotify>.Create();

            evt.type = type;

            return evt;
        }
        #endregion
    }

    //=================================================
    // user sync cur avatar
    //=================================================
    public class UserSyncCurAvatar : FennoDorEventBase<UserSyncCurAvatar>
    {
        #region Exterior Member
        public int id;
        #endregion

        /// <summary>
        /// Wraps a single id and nothing else.
        /// </summary>
        public static UserSyncCurAvatar Create(
            int id)
        {
            UserSyncCurAvatar evt = FennoDorEventBase<UserSyncCurAvatar>.Create();

            evt.id = id;
            
            return evt;
        }
    }


    //=================================================
    // Debug 存档
    //=================================================
    public class DebugSaveData : FennoDorEventBase<DebugSaveData>
    {
    }

    //=================================================
    // Debug 读档
    //=================================================
    public class DebugLoadData : FennoDorEventBase<DebugLoadData>
    {
    }
}
