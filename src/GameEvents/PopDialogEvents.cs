/*
 * LoginFinished is a field-less signal. TryPopDialog carries one pop request from ZPopDialogLogic.
 */
namespace GameEvents
{
    public class LoginFinished : FennoDorEventBase<LoginFinished>
    {
    }

    public class TryPopDialog : FennoDorEventBase<TryPopDialog>
    {
        public ZPopDialogLogic.PopEvent eventType;
        /// <summary>
        /// The receiver invokes this with the shown dialog, or with null when nothing was shown, so
        /// the sender can chain the next entry.
        /// </summary>
        public System.Action<FennoDorDialogBase> trigger;
        public ZPopDialogLogic.PopCondition condition;
        public int index;

        public static TryPopDialog Create(
            ZPopDialogLogic.PopCondition condition,
            ZPopDialogLogic.PopEvent eventType,
            int index,
            System.Action<FennoDorDialogBase> trigger)
        {
            var e = FennoDorEventBase<TryPopDialog>.Create();
            e.eventType = eventType;
            e.trigger = trigger;
            e.condition = condition;
            e.index = index;
            return e;
        }
    }
}
