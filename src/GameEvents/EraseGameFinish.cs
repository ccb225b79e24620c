using TaldaVel;

namespace GameEvents
{
    /// <summary>
    /// A normal level's board has ended, won or lost; the runtime holds the session's results.
    /// </summary>
    public class EraseGameFinish : FennoDorEventBase<EraseGameFinish>
    {
        public ZEraseRuntimeData runtime;
        public bool success;

        public static EraseGameFinish Create(ZEraseRuntimeData runtime, bool success)
        {
            EraseGameFinish evt = EraseGameFinish.Create();
            evt.runtime = runtime;
            evt.success = success;
            return evt;
        }
    }
}
