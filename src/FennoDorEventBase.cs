/// <summary>
/// Gives each event type a static Create that fetches an instance from ZEventObjectPool.
/// </summary>
public class FennoDorEventBase<T> : FennoDorEvent where T : FennoDorEventBase<T>, new()
{
    public static T Create()
    {
        return ZEventObjectPool.Instance.GetNew<T>();
    }
}
