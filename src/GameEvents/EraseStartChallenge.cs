/*
 * Event payload whose Create fills the stage id, index, map data, extra data and used items from
 * its arguments; the arrays are stored by reference.
 */
using TaldaVel;

namespace GameEvents
{
    public class EraseStartChallenge : FennoDorEventBase<EraseStartChallenge>
    {
        public int stageId;
        public int index;
        public ZEraseMapData[] mapDatas;
        public ZEraseMapExtraData extraData;
        public string[] usedItems;

        public static EraseStartChallenge Create(int stagetId, int index, ZEraseMapData[] mapDatas, ZEraseMapExtraData extraData, string[] usedItems)
        {
            // Resolves to the inherited parameterless base factory, since this overload takes five
            // arguments.
            var e = Create();

            e.stageId = stagetId;

            e.index = index;

            e.mapDatas = mapDatas;

            e.extraData = extraData;

            e.usedItems = usedItems;

            return e;
        }
    }
}
