/*
 * Defines the event payloads for daily tasks. Each class derives from the generic event base. Its
 * static Create takes an instance from the base factory and fills the public fields, and the
 * caller then sends it. Progress events carry a task id with either an absolute value or a delta.
 * Claim events carry the task or chest id to redeem.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents {
    //任务进度处理
    
    /// <summary>
    /// 信号来源：任务的进度在执行一定的行为之后会发生变化
    /// 处理逻辑：1.在用户数据中设置进度 2.检查进度完成信号
    /// </summary>
    public class DailyTaskProgressUpdated : FennoDorEventBase<DailyTaskProgressUpdated>
    {
        /// <summary>
        /// Id of the daily task; the handler passes it straight to the user's daily task data.
        /// </summary>
        public int taskId;
        /// <summary>
        /// Absolute progress value, which the handler sets in place of the stored one instead of
        /// adding to it.
        /// </summary>
        public int taskProgress;
        
        public static DailyTaskProgressUpdated Create(int taskId, int taskProgress)
        {
            DailyTaskProgressUpdated evt = FennoDorEventBase<DailyTaskProgressUpdated>.Create();
            evt.taskId = taskId;
            evt.taskProgress = taskProgress;
            return evt;
        }
    }
    
    /// <summary>
    /// 信号来源：任务的进度在执行一定的行为之后会发生变化
    /// 处理逻辑：1.在用户数据中增加进度 2.检查进度完成信号
    /// </summary>
    public class DailyTaskProgressAdded : FennoDorEventBase<DailyTaskProgressAdded>
    {
        public int taskId;
        /// <summary>
        /// Amount added to the stored progress; the handlers for purchases, shares and furniture
        /// groups always send 1.
        /// </summary>
        public int deltaProgress;
        
        public static DailyTaskProgressAdded Create(int taskId, int deltaProgress)
        {
            DailyTaskProgressAdded evt = FennoDorEventBase<DailyTaskProgressAdded>.Create();
            evt.taskId = taskId;
            evt.deltaProgress = deltaProgress;
            return evt;
        }
    }
    

    
    /// <summary>
    /// 用户领取活动
    /// </summary>
    public class ClaimDailyTaskActivity : FennoDorEventBase<ClaimDailyTaskActivity>
    {
        public int taskId;
        
        public static ClaimDailyTaskActivity Create(int taskId)
        {
            ClaimDailyTaskActivity evt = FennoDorEventBase<ClaimDailyTaskActivity>.Create();
            evt.taskId = taskId;
            return evt;
        }
    }
    
    /// <summary>
    /// 领取每日奖励礼包
    /// </summary>
    public class ClaimDailyTaskChest : FennoDorEventBase<ClaimDailyTaskChest>
    {
        /// <summary>
        /// Id of a quest activity reward entry; that entry's Type of daily or weekly decides which
        /// claim is tried.
        /// </summary>
        public int chestId;
        
        public static ClaimDailyTaskChest Create(int chestId)
        {
            ClaimDailyTaskChest evt = FennoDorEventBase<ClaimDailyTaskChest>.Create();
            evt.chestId = chestId;
            return evt;
        }
    }
    
}
