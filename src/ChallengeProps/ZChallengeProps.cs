/*
 * Event types for challenge properties: the challenge state with its remaining time, whether the
 * challenge is available, and the steps left. Each static Create overload gets an instance from
 * the base class's parameterless Create and fills its fields before returning it.
 */
namespace ChallengeProps
{
    public class State : FennoDorEventBase<State>
    {
        public ZUserChallengeData.State state;
        public int remainTime;

        public static State Create(ZUserChallengeData.State state, int remainTime)
        {
            var evt = Create();
            evt.state = state;
            evt.remainTime = remainTime;
            return evt;
        }
    }

    public class Avaiable : FennoDorEventBase<Avaiable>
    {
        public bool avaible;

        public static Avaiable Create(bool avaible)
        {
            var evt = Create();
            evt.avaible = avaible;
            return evt;
        }
    }

    public class StepLeft : FennoDorEventBase<StepLeft>
    {
        public int step;

        public static StepLeft Create(int step)
        {
            var evt = Create();
            evt.step = step;
            return evt;
        }
    }
}
