/*
 * Three events whose names tie them to the seven-day reward: one carries a flag, one carries a
 * function mapping an int index to a Transform, and one carries no data at all. Each Create sets
 * its fields on an instance obtained from the base Create().
 */
namespace GameEvents
{
    public class SevenRewardHasNew : FennoDorEventBase<SevenRewardHasNew>
    {
        //更新小红点
        public bool has;

        public static SevenRewardHasNew Create(bool has)
        {
            SevenRewardHasNew evt = Create();
            evt.has = has;
            return evt;
        }
    }

    public class SevenRewardReceive : FennoDorEventBase<SevenRewardReceive>
    {
        //完成领取表现，给管家位置
        public System.Func<int, UnityEngine.Transform> getTransCallback;

        public static SevenRewardReceive Create(System.Func<int, UnityEngine.Transform> getTransCallback)
        {
            SevenRewardReceive evt = Create();
            evt.getTransCallback = getTransCallback;
            return evt;
        }
    }

    public class SevenShowDialog : FennoDorEventBase<SevenShowDialog>
    {
    }
}
