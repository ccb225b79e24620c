using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-object front over ZEventManager. It keeps the listeners it registered and removes them when
/// its object is destroyed, so listeners go with their object.
/// </summary>
public class FennoDorEventComponent : MonoBehaviour
{
    private List<ZEventListener> _listeners = new List<ZEventListener>();

    public static FennoDorEventComponent Create(GameObject go)
    {
        return go.AddComponent<FennoDorEventComponent>();
    }

    public ZEventListener Listen<T>(ZEventListenerForEvent<T>.EventDelegate callback) where T : FennoDorEvent
    {
        ZEventListener listener = Singleton<ZEventManager>.Instance.Listen<T>(callback);
        if (listener != null)
        {
            _listeners.Add(listener);
        }
        return listener;
    }

    //定义可观察属性，新的监听者会立即收到当前值
    public void DefineProperty<T>(ZEventListenerObserve<T>.EventDelegate producer) where T : FennoDorEvent
    {
        ZEventListener listener = Singleton<ZEventManager>.Instance.ObserveListen<T>(producer);
        if (listener != null)
        {
            _listeners.Add(listener);
        }
    }

    //属性变化后，把当前值重新发给所有监听者
    public void NotifyProperty<T>() where T : FennoDorEvent
    {
        Singleton<ZEventManager>.Instance.Send<FennoDorListenEvent<T>>();
    }

    public void RemoveListener(ZEventListener listener)
    {
        if (listener == null)
        {
            return;
        }
        _listeners.Remove(listener);
        Singleton<ZEventManager>.Instance.RemoveListener(listener);
    }

    public void Send(FennoDorEvent gameEvent)
    {
        Singleton<ZEventManager>.Instance.Send(gameEvent);
    }

    public void Send<T>() where T : FennoDorEvent
    {
        Singleton<ZEventManager>.Instance.Send<T>();
    }

    private void OnDestroy()
    {
        // The manager is gone when the application quits; nothing is left to remove from then.
        ZEventManager manager = Singleton<ZEventManager>.Instance;
        if (manager == null)
        {
            return;
        }
        for (int i = 0; i < _listeners.Count; i++)
        {
            manager.RemoveListener(_listeners[i]);
        }
        _listeners.Clear();
    }
}
