/*
 * Event carrying one furniture table entry, which Create sets on an instance obtained from the
 * base type's Create().
 */
namespace GameEvents
{
    public class ForceBeautyAnim : FennoDorEventBase<ForceBeautyAnim>
    {
        public ZTableFurniture.Entry newFur;

        public static ForceBeautyAnim Create(ZTableFurniture.Entry newFur)
        {
            ForceBeautyAnim evt = Create();
            evt.newFur = newFur;
            return evt;
        }
    }
}
