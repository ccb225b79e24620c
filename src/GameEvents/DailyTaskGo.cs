/*
 * One event that carries a daily quest table entry, which Create stores on the instance returned
 * by the base Create.
 */
namespace GameEvents
{
    public class DailyTaskGo : FennoDorEventBase<DailyTaskGo>
    {
        public ZTableDailyQuest.Entry cfg;

        public static DailyTaskGo Create(ZTableDailyQuest.Entry cfg)
        {
            DailyTaskGo e = FennoDorEventBase<DailyTaskGo>.Create();
            e.cfg = cfg;
            return e;
        }
    }
}
