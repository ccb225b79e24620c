/*
 * An event recording which of four places (setting, main, guide, daily task) a manual social login
 * was started from.
 */
namespace GameEvents
{
    public class SocialManualLogin : FennoDorEventBase<SocialManualLogin>
    {
        public enum FromWhere { setting, main, guide, daily_task }

        public FromWhere fromWhere;

        public static SocialManualLogin Create(FromWhere fromWhere)
        {
            SocialManualLogin e = FennoDorEventBase<SocialManualLogin>.Create();
            e.fromWhere = fromWhere;

            return e;
        }        
    }
}
