
/*
 * Event that carries one integer level value, filled in by Create.
 */
namespace UserDataProps
{
    public class Level : FennoDorEventBase<Level>
    {
        public int level;
        public static Level Create(int level)
        {
            Level evt = FennoDorEventBase<Level>.Create();
            evt.level = level;
            return evt;
        }
    }
}
