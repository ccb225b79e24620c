/*
 * Further event payloads, built the same way: a static Create overload fills the fields of an
 * instance obtained from the base class. They carry a board action at a coordinate and direction,
 * the result of a booster use, a bought continue with its price row and map mode, a failed or
 * restarted weekly challenge, and whether energy is unlimited.
 */
namespace GameEvents
{
    public class EraseAction : FennoDorEventBase<EraseAction>
    {
        public TaldaVel.ZEraseActionType eventType;
        public TaldaVel.ZCoordinate coordinate;
        public TaldaVel.ZDirection direction;

        /// <summary>
        /// tp is stored as eventType and position as coordinate, and all three values are copied
        /// without checks.
        /// </summary>
        public static EraseAction Create(TaldaVel.ZEraseActionType tp, TaldaVel.ZCoordinate position, TaldaVel.ZDirection direction)
        {
            EraseAction inst = EraseAction.Create();
            inst.eventType = tp;
            inst.coordinate = position;
            inst.direction = direction;
            return inst;
        }
    }

    public class UseBoosterItemDone : FennoDorEventBase<UseBoosterItemDone>
    {
        public bool success;
        public string boosterId;

        public static UseBoosterItemDone Create(bool success, string id)
        {
            UseBoosterItemDone inst = UseBoosterItemDone.Create();
            inst.boosterId = id;
            inst.success = success;
            return inst;
        }
    }

    public class PurchaseContinue : FennoDorEventBase<PurchaseContinue>
    {
        /// <summary>
        /// The price row that was paid for; the continue dialog sends this only after the gem cost
        /// succeeded, together with the runtime's map mode.
        /// </summary>
        public ZTableM3TimesPrice.Entry entry;
        public TaldaVel.ZMapMode mode;

        public static PurchaseContinue Create(ZTableM3TimesPrice.Entry entry, TaldaVel.ZMapMode mode)
        {
            PurchaseContinue inst = PurchaseContinue.Create();
            inst.entry = entry;
            inst.mode = mode;
            return inst;
        }
    }

    public class EraseChallengeFailed : FennoDorEventBase<EraseChallengeFailed>
    {
        public int stageId;
        public bool reduceMove;
        /// <summary>
        /// The weekly restart dialog sends this with false when it is closed.
        /// </summary>
        public static EraseChallengeFailed Create(bool reduceMove)
        {
            EraseChallengeFailed inst = EraseChallengeFailed.Create();
            inst.reduceMove = reduceMove;
            return inst;
        }
    }

    public class EraseGameEnergyStatus : FennoDorEventBase<EraseGameEnergyStatus>
    {
        public bool isUnlimited;
        /// <summary>
        /// status is stored as isUnlimited, so true means energy is unlimited.
        /// </summary>
        public static EraseGameEnergyStatus Create(bool status)
        {
            EraseGameEnergyStatus inst = EraseGameEnergyStatus.Create();
            inst.isUnlimited = status;
            return inst;
        }
    }

    public class EraseChallengeRestart : FennoDorEventBase<EraseChallengeRestart>
    {
        public int stageId;
        public int levelIndex;
        public static EraseChallengeRestart Create(int stageId, int levelIndex)
        {
            EraseChallengeRestart inst = EraseChallengeRestart.Create();
            inst.stageId = stageId;
            inst.levelIndex = levelIndex;
            return inst;
        }
    }

}
