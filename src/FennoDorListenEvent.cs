/// <summary>
/// An event that carries one listener, which an observe dispatcher calls directly.
/// </summary>
internal class FennoDorListenEvent : FennoDorEvent
{
    public ZEventListener listener;
}
