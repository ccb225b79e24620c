/*
 * Event types raised around the challenge map: debug, showing the dialog, playing a match-3 stage,
 * opening a node, stage success, chest opening, spending steps, reset, position change and an
 * animated step sync. Events with no payload are used through the base class as they are. The
 * others have a Create overload that takes an instance from the base parameterless Create and
 * copies its arguments into public fields.
 */
namespace GameEvents
{
    public class ChallengeDebug : FennoDorEventBase<ChallengeDebug>
    {
    }

    public class ChallengeShowDialog : FennoDorEventBase<ChallengeShowDialog>
    {
        /// <summary>
        /// These initializers apply when the object is constructed; the Create overload below sets
        /// both fields explicitly.
        /// </summary>
        public ZChallengeChangePositionReason reason = ZChallengeChangePositionReason.INIT;
        public bool showWaiting = false;

        public static ChallengeShowDialog Create(ZChallengeChangePositionReason reason, bool showWaiting)
        {
            var evt = Create();
            evt.showWaiting = showWaiting;
            evt.reason = reason;
            return evt;
        }
    }

    public class ChallengePlayM3 : FennoDorEventBase<ChallengePlayM3>
    {
    }

    public class ChallengeOpenNode : FennoDorEventBase<ChallengeOpenNode>
    {
        public ZChallengeNode node;

        public static ChallengeOpenNode Create(ZChallengeNode node)
        {
            var evt = Create();
            evt.node = node;
            return evt;
        }
    }

    public class ChallengeM3Success : FennoDorEventBase<ChallengeM3Success>
    {
        public int stageId;

        public static ChallengeM3Success Create(int stageId)
        {
            var evt = Create();
            evt.stageId = stageId;
            return evt;
        }
    }

    public class ChallengeChestOpened : FennoDorEventBase<ChallengeChestOpened>
    {
        public int chestId;


        public static ChallengeChestOpened Create(int chestId)
        {
            var evt = Create();
            evt.chestId = chestId;
            return evt;
        }
    }
    
    public class ChallengeCostStep : FennoDorEventBase<ChallengeCostStep>
    {
        public int step;

        public static ChallengeCostStep Create(int step)
        {
            var evt = Create();
            evt.step = step;
            return evt;
        }
    }

    public class ChallengeReset : FennoDorEventBase<ChallengeReset>
    {
    }

    public class ChallengePositionChanged: FennoDorEventBase<ChallengePositionChanged>
    {
        /// <summary>
        /// Carries why the position changed, using the same reason type as ChallengeShowDialog.
        /// </summary>
        public ZChallengeChangePositionReason reason;
        public static ChallengePositionChanged Create(ZChallengeChangePositionReason reason)
        {
            var evt = Create();
            evt.reason = reason;
            return evt;
        }
    }

    public class ChallengeSyncStepWithAnim : FennoDorEventBase<ChallengeSyncStepWithAnim>
    {
        /// <summary>
        /// Position the step animation starts from, stored exactly as the caller passes it.
        /// </summary>
        public UnityEngine.Vector3 startPos;
        public static ChallengeSyncStepWithAnim Create(UnityEngine.Vector3 startPos)
        {
            var evt = Create();
            evt.startPos = startPos;
            return evt;
        }
    }
}
