/*
 * Defines user resource events. UserAddItem asks for a grant either by table item id or by
 * resource type. UserResSyncPause names a resource type whose display sync is held back.
 * ChestStatusUpdated carries no data and is only a signal.
 */
using UnityEngine;

namespace GameEvents
{
    /// <summary>
    /// 用这个事件来添加资源
    /// </summary>
    public class UserAddItem : FennoDorEventBase<UserAddItem>
    {
        public int itemId;
        public ZUserData.ItemType itemType;
        public int count;
        /// <summary>
        /// Names where the grant comes from, such as daily_quest, daily_activity or weekly_activity
        /// in the daily task logic.
        /// </summary>
        public string slot;
        public bool delayed = false;

        public static UserAddItem Create(int itemId, int count, string slot, bool delayed = false)
        {
            UserAddItem evt = FennoDorEventBase<UserAddItem>.Create();
            evt.itemId = itemId;
            // The id-based overload sets itemType to INVALID. The type-based overload below never
            // sets itemId, so it stays at its default of 0. Each overload fills only one of the
            // two identifiers.
            evt.itemType = ZUserData.ItemType.INVALID;
            evt.count = count;
            evt.slot = slot;
            evt.delayed = delayed;
            return evt;
        }

        public static UserAddItem Create(ZUserData.ItemType itemType, int count, string slot, bool delayed = false)
        {
            UserAddItem evt = FennoDorEventBase<UserAddItem>.Create();
            evt.itemType = itemType;
            evt.count = count;
            evt.slot = slot;
            evt.delayed = delayed;
            return evt;
        }
    }
    
    /// <summary>
    /// 用这个事件来暂停资源飞行动画以及资源数据的同步DiamondStatusView、EnergyStatusView，以便之后自己手动控制动画以及更新DiamondStatusView、EnergyStatusView.
    /// 使用它后，将不能移动资源缓存池里的资源，
    /// 可通过context的ZDelegateMgr注册监听DataSyncPauseFinished(用Invoke来调用它的监听)
    /// </summary>
    public class UserResSyncPause : FennoDorEventBase<UserResSyncPause>
    {
        public ZUserData.ItemType type;
        
        public static UserResSyncPause Create(ZUserData.ItemType type)
        {
            UserResSyncPause evt = FennoDorEventBase<UserResSyncPause>.Create();
            evt.type = type;
            return evt;
        }
    }
    
    
    
    /// <summary>
    /// 宝箱状态更新
    /// </summary>
    public class ChestStatusUpdated : FennoDorEventBase<ChestStatusUpdated>
    {
        
    }
}
