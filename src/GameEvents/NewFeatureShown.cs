/*
 * One event that carries a new-feature table entry, which Create stores on the instance returned
 * by the base Create.
 */
namespace GameEvents
{
    public class NewFeatureShown : FennoDorEventBase<NewFeatureShown>
    {
        public ZTableNewFeature.Entry entry;

        public static NewFeatureShown Create(ZTableNewFeature.Entry entry)
        {
            NewFeatureShown e = FennoDorEventBase<NewFeatureShown>.Create();
            e.entry = entry;

            return e;
        }        
    }
}
