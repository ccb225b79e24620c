/*
 * Event carrying a booster id and a change count; the factory takes an instance from the base's
 * parameterless Create and fills both fields.
 */
namespace GameEvents
{
    public class BoosterChange : FennoDorEventBase<BoosterChange>
    {
        public string boosterId;
        public int changeCount;
        public static BoosterChange Create(string id, int count)
        {
            BoosterChange evt = BoosterChange.Create();
            evt.boosterId = id;
            evt.changeCount = count;
            return evt;
        }
    }
}
