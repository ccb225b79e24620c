/*
 * Events for refreshing the daily task list, either all of it or one task id, and for activity
 * refreshes and for a task reaching its target.
 */
namespace GameEvents
{
    public class DailyTaskListRefreshAll : FennoDorEventBase<DailyTaskListRefreshAll>
    {
    }

    public class DailyTaskListRefresh : FennoDorEventBase<DailyTaskListRefresh>
    {
        public int taskId;

        public static DailyTaskListRefresh Create(int taskId)
        {
            DailyTaskListRefresh e = FennoDorEventBase<DailyTaskListRefresh>.Create();
            e.taskId = taskId;

            return e;
        }        
    }

    public class DailyTaskActivityRefreshed : FennoDorEventBase<DailyTaskActivityRefreshed>
    {       
    }

    public class DailyTaskProgressAccomplished : FennoDorEventBase<DailyTaskProgressAccomplished>
    {
        public int taskId;

        /// <summary>
        /// Create takes the instance from the base Create and then sets taskId, so the field is
        /// filled before the event is handed back.
        /// </summary>
        public static DailyTaskProgressAccomplished Create(int taskId)
        {
            DailyTaskProgressAccomplished e = FennoDorEventBase<DailyTaskProgressAccomplished>.Create();
            e.taskId = taskId;

            return e;
        }        
    }
}
