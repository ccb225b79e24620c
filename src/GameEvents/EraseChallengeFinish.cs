using TaldaVel;

namespace GameEvents
{
    /// <summary>
    /// A weekly challenge stage's board has ended, won or lost; the runtime holds the session's
    /// results.
    /// </summary>
    public class EraseChallengeFinish : FennoDorEventBase<EraseChallengeFinish>
    {
        public ZEraseRuntimeData runtime;
        public bool success;

        public static EraseChallengeFinish Create(ZEraseRuntimeData runtime, bool success)
        {
            EraseChallengeFinish evt = EraseChallengeFinish.Create();
            evt.runtime = runtime;
            evt.success = success;
            return evt;
        }
    }
}
