/*
 * Declares three field-less beginner-pack events on the shared event base; listeners react only to
 * which type was sent.
 */
namespace GameEvents
{
    public class BeginnerPackShowDialog : FennoDorEventBase<BeginnerPackShowDialog>
    {
    }

    public class BeginnerPackClearPref : FennoDorEventBase<BeginnerPackClearPref>
    {
    }

    public class BeginnerPackDialogClosed : FennoDorEventBase<BeginnerPackDialogClosed>
    {
    }
}
