/*
 * Defines four erase events on FennoDorEventBase. Three of them carry one payload field. Each of
 * those three adds a Create overload that takes an instance from the base's parameterless Create,
 * casts it to its own type and fills the field before returning it.
 */
namespace GameEvents
{
    public class EraseWaitForInput : FennoDorEventBase<EraseWaitForInput>
    {
    }

    public class EraseMagicExplore : FennoDorEventBase<EraseMagicExplore>
    {
        public TaldaVel.ZEraseElement element;
        public static EraseMagicExplore Create(TaldaVel.ZEraseElement element)
        {
            EraseMagicExplore evt = Create() as EraseMagicExplore;
            evt.element = element;
            return evt;
        }
    }

    public class EraseCoinExplore : FennoDorEventBase<EraseCoinExplore>
    {
        public TaldaVel.ZEraseElement element;
        public static EraseCoinExplore Create(TaldaVel.ZEraseElement element)
        {
            EraseCoinExplore evt = Create() as EraseCoinExplore;
            evt.element = element;
            return evt;
        }
    }

    /// <summary>
    /// The success dialog resyncs its coin total only when target is COIN.
    /// </summary>
    public class EraseIncreaseTargetDisplay : FennoDorEventBase<EraseIncreaseTargetDisplay>
    {
        public TaldaVel.ZLvTarget target;

        public static EraseIncreaseTargetDisplay Create(TaldaVel.ZLvTarget target)
        {
            var evt = Create() as EraseIncreaseTargetDisplay;
            evt.target = target;
            return evt;
        }
    }
}
