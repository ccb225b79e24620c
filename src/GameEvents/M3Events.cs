/*
 * Event payloads for the erase game's flow. Each class derives from FennoDorEventBase of itself
 * and adds a static Create overload, which takes an instance from the base's parameterless Create
 * and copies its arguments into public fields. Senders use these events to end a game, add moves,
 * and start a normal level or a weekly challenge level.
 */
using TaldaVel;
using System;

namespace GameEvents
{
    public class EraseTryEndGame : FennoDorEventBase<EraseTryEndGame>
    {
        public ZEraseRuntimeData runtime;
        public Action<bool> callback;

        public static EraseTryEndGame Create(ZEraseRuntimeData runtime, Action<bool> callback)
        {
            EraseTryEndGame inst = EraseTryEndGame.Create();
            inst.runtime = runtime;
            inst.callback = callback;
            return inst;
        }
    }

    public class EraseIncreaseMove : FennoDorEventBase<EraseIncreaseMove>
    {
        public int move;
        public string[] booster;

        /// <summary>
        /// booster defaults to null, so handlers must accept a null array when no boosters come
        /// with the extra moves.
        /// </summary>
        public static EraseIncreaseMove Create(int move, string[] booster = null)
        {
            EraseIncreaseMove inst = EraseIncreaseMove.Create();
            inst.move = move;
            inst.booster = booster;
            return inst;
        }
    }

    public class ErasePlayLevel : FennoDorEventBase<ErasePlayLevel>
    {
        public int levelId;
        public string[] usedItems;
        public ZEraseMapData[] eraseMapDatas;

        /// <summary>
        /// Parameters come in a different order from the fields, with maps before used items. The
        /// pregame dialog passes tutorial maps first and the level's own map last, and usedItems
        /// holds only selected boosters the player still owns.
        /// </summary>
        public static ErasePlayLevel Create(int levelId, ZEraseMapData[] eraseMapDatas, string[] usedItems)
        {
            ErasePlayLevel inst = ErasePlayLevel.Create();
            inst.levelId = levelId;
            inst.eraseMapDatas = eraseMapDatas;
            inst.usedItems = usedItems;
            return inst;
        }
    }

    public class ErasePlayChallenge : FennoDorEventBase<ErasePlayChallenge>
    {
        public int stageId;
        public int index;
        public string[] usedItems;
        public ZEraseMapData[] eraseMapDatas;

        public static ErasePlayChallenge Create(int stageId, int index, ZEraseMapData[] eraseMapDatas, string[] usedItems)
        {
            ErasePlayChallenge inst = ErasePlayChallenge.Create();
            inst.stageId = stageId;
            inst.index = index;
            inst.eraseMapDatas = eraseMapDatas;
            inst.usedItems = usedItems;
            return inst;
        }
    }
}
