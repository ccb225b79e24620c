/*
 * Events for the rating prompt flow. The ones that carry callbacks have a static Create overload
 * that takes an instance from the base Create() and stores the callbacks in public fields for
 * whichever handler receives the event.
 */
namespace GameEvents
{
    public class TryRateIt : FennoDorEventBase<TryRateIt>
    {
        public System.Action onSuccess;
        public System.Action onFail;

        /// <summary>
        /// Both callbacks are stored as given, and either may be null.
        /// </summary>
        public static TryRateIt Create(System.Action onSuccess, System.Action onFail)
        {
            var e = Create();
            e.onSuccess = onSuccess;
            e.onFail = onFail;
            return e;
        }
    }

    public class RateIt : FennoDorEventBase<RateIt>
    {

    }

    public class DontRateIt : FennoDorEventBase<DontRateIt>
    {
    }

    public class PopUpRateBDialog : FennoDorEventBase<PopUpRateBDialog>
    {
        public System.Action onClose;

        public static PopUpRateBDialog Create(System.Action onClose)
        {
            PopUpRateBDialog e = Create();
            e.onClose = onClose;
            return e;
        }
    }

    public class DumpRateInfo : FennoDorEventBase<DumpRateInfo>
    {

    }
}
