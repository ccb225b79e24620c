/// <summary>
/// Passes each event straight to the listener's own delegate, with no extra routing.
/// </summary>
internal class ZNormalEventDispatcher : ZEventDispatcher
{
    public ZNormalEventDispatcher(System.Type eventType) : base(eventType)
    {

    }

    protected override void HandleListener(FennoDorEvent gameEvent, ZEventListener listener)
    {
        listener.CallDelegate(gameEvent);
    }
}
