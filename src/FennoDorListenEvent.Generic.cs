/// <summary>
/// Reuses the pooled instance for this exact T when there is one, otherwise makes a new one, and
/// sets its listener before returning it.
/// </summary>
internal class FennoDorListenEvent<T> : FennoDorListenEvent where T : FennoDorEvent
{
    public static FennoDorListenEvent<T> Create(ZEventListener listener)
    {
        var evt = ZEventObjectPool.Instance.GetNew<FennoDorListenEvent<T>>();
        evt.listener = listener;
        return evt;
    }
}
