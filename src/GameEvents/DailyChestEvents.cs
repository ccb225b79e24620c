/*
 * Event types for the daily quest dialog and daily chest. DailyChestIsOpen carries a bool
 * callback, which Create sets on the instance returned by the base Create.
 */
using System;

namespace GameEvents
{
    public class DailyQuestDialogClose : FennoDorEventBase<DailyQuestDialogClose>
    {
    }

    public class DailyChestSetOpen : FennoDorEventBase<DailyChestSetOpen>
    {
    }

    public class DailyChestIsOpen : FennoDorEventBase<DailyChestIsOpen>
    {
        public Action<bool> callBack;

        public static DailyChestIsOpen Create(Action<bool> callBack)
        {
            DailyChestIsOpen e = FennoDorEventBase<DailyChestIsOpen>.Create();
            e.callBack = callBack;

            return e;
        }        
    }
}
