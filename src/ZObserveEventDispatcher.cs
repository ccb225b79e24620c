/// <summary>
/// Expects a FennoDorListenEvent naming a listener. Each registered listener's own event goes to
/// that named listener's delegate. When no listener is named, the event is sent through the event
/// manager instead.
/// </summary>
internal class ZObserveEventDispatcher : ZEventDispatcher
{
    private ZEventManager _eventManager;
    public ZObserveEventDispatcher(System.Type eventType, ZEventManager eventManager) : base(eventType)
    {
        _eventManager = eventManager;
    }

    protected override void HandleListener(FennoDorEvent gameEvent, ZEventListener listener)
    {
        FennoDorListenEvent e = (FennoDorListenEvent)gameEvent;
        FennoDorEvent evt = listener.GetEvent();
        if (e == null || e.listener == null)
        {
            _eventManager.Send(evt);
        }
        else
        {
            e.listener.CallDelegate(evt);
        }
    }
}
