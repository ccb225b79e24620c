/*
 * Event carrying whether notifications are enabled; Create gets an instance from the base Create
 * and sets the flag on it.
 */
namespace ZSettingEvents
{
    public class NotificationEnabled : FennoDorEventBase<NotificationEnabled>
    {
        public bool enabled;

        public static NotificationEnabled Create(bool enabled)
        {
            var e = FennoDorEventBase<NotificationEnabled>.Create();
            e.enabled = enabled;
            return e;
        }
    }
}
